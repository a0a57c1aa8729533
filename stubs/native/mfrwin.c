/*
 * Stand-in for the two Windows calls that Mono lacks and that the program reaches:
 * user32 LockWindowUpdate (003 FormatTextBox, while a format string is recoloured) and
 * kernel32 GetVolumeInformation (008 VolumeLabelFormattingParameter, the disk label).
 * Built by stubs/Stubs.csproj into libmfrwin.so; MFRGui.dll.config and MFRFilters.dll.config
 * map user32.dll and kernel32.dll to it (Mono's dllmap).
 */
#include <stdio.h>
#include <string.h>
#include <dirent.h>
#include <mntent.h>
#include <sys/stat.h>
#include <sys/statvfs.h>

/* One window at a time may be locked, as on Windows; X11 needs no drawing lock. */
static void *locked_window;

int LockWindowUpdate(void *hWnd)
{
	if (hWnd != NULL && locked_window != NULL)
		return 0;
	locked_window = hWnd;
	return 1;
}

static void copy_out(char *buffer, unsigned int size, const char *text)
{
	if (buffer == NULL || size == 0)
		return;
	strncpy(buffer, text, size - 1);
	buffer[size - 1] = '\0';
}

/* udev writes unsafe characters of a label as \xNN in the link name. */
static void decode_label(const char *name, char *label, size_t size)
{
	size_t n = 0;
	unsigned int c;
	while (*name != '\0' && n + 1 < size)
	{
		if (name[0] == '\\' && name[1] == 'x' && sscanf(name + 2, "%2x", &c) == 1)
		{
			label[n++] = (char)c;
			name += 4;
		}
		else
			label[n++] = *name++;
	}
	label[n] = '\0';
}

/* The label of the file system holding the path: the /dev/disk/by-label link to its device. */
int GetVolumeInformation(const char *rootPath, char *volumeNameBuffer, unsigned int volumeNameSize,
	unsigned int *serialNumber, unsigned int *maxComponentLength, unsigned int *fileSystemFlags,
	char *fileSystemNameBuffer, unsigned int fileSystemNameSize)
{
	char path[4096], link[4096 + 300], label[256] = "", fsType[64] = "";
	struct stat st, dev;
	struct statvfs vfs;
	struct dirent *entry;
	struct mntent *mnt;
	DIR *dir;
	FILE *mounts;
	char *p;

	copy_out(path, sizeof path, rootPath != NULL ? rootPath : "/");
	for (p = path; *p != '\0'; p++)
		if (*p == '\\')
			*p = '/';
	if (stat(path, &st) != 0 || statvfs(path, &vfs) != 0)
		return 0;

	dir = opendir("/dev/disk/by-label");
	while (dir != NULL && (entry = readdir(dir)) != NULL)
	{
		snprintf(link, sizeof link, "/dev/disk/by-label/%s", entry->d_name);
		if (entry->d_name[0] != '.' && stat(link, &dev) == 0 && S_ISBLK(dev.st_mode) && dev.st_rdev == st.st_dev)
		{
			decode_label(entry->d_name, label, sizeof label);
			break;
		}
	}
	if (dir != NULL)
		closedir(dir);

	mounts = setmntent("/proc/self/mounts", "r");
	while (mounts != NULL && (mnt = getmntent(mounts)) != NULL)
		if (stat(mnt->mnt_dir, &dev) == 0 && dev.st_dev == st.st_dev)
			copy_out(fsType, sizeof fsType, mnt->mnt_type);
	if (mounts != NULL)
		endmntent(mounts);

	copy_out(volumeNameBuffer, volumeNameSize, label);
	copy_out(fileSystemNameBuffer, fileSystemNameSize, fsType);
	if (serialNumber != NULL)
		*serialNumber = (unsigned int)vfs.f_fsid;
	if (maxComponentLength != NULL)
		*maxComponentLength = (unsigned int)vfs.f_namemax;
	if (fileSystemFlags != NULL)
		*fileSystemFlags = 0x3; /* FILE_CASE_SENSITIVE_SEARCH | FILE_CASE_PRESERVED_NAMES */
	return 1;
}
