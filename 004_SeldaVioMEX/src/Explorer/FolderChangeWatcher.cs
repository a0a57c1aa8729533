/*
 * Turns bursts of file-system notifications for one folder into a single FolderContentsChanged
 * event. Every create, delete, change or rename restarts a one-second timer, so the event fires
 * only once a full second passes with no new notification. The watcher and the timer share one
 * synchronizing object, so their handlers run on that object's thread. SetWatchFolder must be
 * called before anything is reported.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace SeldaVio.MEX.Explorer {
	internal class FolderChangeWatcher {
		public event EventHandler FolderContentsChanged;

		private FileSystemWatcher fsw;
		private System.Timers.Timer timerRefresh;
		private DateTime pLastFSWUpdate;

		public FolderChangeWatcher(ISynchronizeInvoke SynchronizingObject) {
			fsw = new FileSystemWatcher();
			fsw.EnableRaisingEvents = false;
			fsw.SynchronizingObject = SynchronizingObject;
			fsw.InternalBufferSize = 512;
			fsw.NotifyFilter =
				NotifyFilters.FileName
				| NotifyFilters.DirectoryName
				| NotifyFilters.Attributes
				| NotifyFilters.Size
				| NotifyFilters.LastWrite
				| NotifyFilters.CreationTime;

			pLastFSWUpdate = DateTime.MinValue;

			fsw.Deleted += new FileSystemEventHandler(this.fsw_Changed);
			fsw.Renamed += new RenamedEventHandler(this.fsw_Renamed);
			fsw.Changed += new FileSystemEventHandler(this.fsw_Changed);
			fsw.Created += new FileSystemEventHandler(this.fsw_Changed);

			timerRefresh = new System.Timers.Timer();
			timerRefresh.Enabled = false;
			timerRefresh.Interval = 1000;
			timerRefresh.SynchronizingObject = SynchronizingObject;
			timerRefresh.Elapsed += new System.Timers.ElapsedEventHandler(this.timerRefresh_Elapsed);
		}

		public void SetWatchFolder(ShellIFolder Folder) {
			// Watching is switched off first, so a folder that fails the test below leaves the
			// watcher silent rather than still watching the old path.
			fsw.EnableRaisingEvents = false;

			string FullPath = Folder.GetFullPath();
			// Only a folder with a file-system path that is not a browsable file gets watched. An
			// empty path means there is nothing on disk to watch.
			if(FullPath != String.Empty && !Folder.IsBrowsableFile()) {
				fsw.Path = FullPath;
				// If enabling throws, for example because the directory no longer exists, the
				// error is swallowed and the watcher stays off.
				try {
					fsw.EnableRaisingEvents = true;
				}
				catch { }
			}
		}

		private void fsw_Changed(object sender, FileSystemEventArgs e) {
			RaiseChangedEvent(e.FullPath);
		}

		private void fsw_Renamed(object sender, RenamedEventArgs e) {
			RaiseChangedEvent(e.FullPath);
		}

		private void RaiseChangedEvent(string FilePath) {
			// Disabling and then starting resets the countdown. Changes arriving 0.5 s apart keep
			// postponing the event until they stop.
			timerRefresh.Enabled = false;
			timerRefresh.Start();
		}

		private void timerRefresh_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
			// Stops the timer so each burst raises the event only once.
			timerRefresh.Enabled = false;
			if(FolderContentsChanged != null)
				FolderContentsChanged(this, EventArgs.Empty);
		}
	}
}
