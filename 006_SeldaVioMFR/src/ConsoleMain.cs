/*
 * Runs a command-line batch rename session. Main initializes the shared Context and reads switch
 * flags into static fields that control all console output. It then requires both a preset and an
 * add argument, and either opens help or hands over to DoAutoMode. DoAutoMode rereads the process
 * command line, loads the preset, collects items through an Adder into
 * Context.Current.RenameItemList, sorts them and calculates new names. It stops on preview errors
 * unless /COPE is given, then applies changes with progress and confirmation callbacks and saves
 * the undo log. Each stage's failure returns its own ErrorCodes value as the process exit code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Presets;
using System.Diagnostics;
using System.IO;
using System.Collections;

namespace SeldaVio.MFR
{
    /// <summary>
    /// These values are returned from Main as the process exit code, and OK is zero so scripts can
    /// test for success the usual way.
    /// </summary>
    public enum ErrorCodes
    {
        OK = 0,
        InvalidParams = 1,
        AddError = 2,
        PresetError = 3,
        PreviewError = 4,
        SaveLogError = 5,
        OtherError = 99

    }

    class MfrConsole
    {
        /// <summary>
        /// Silent, Verbose and Confirm are set from the switches in Main and read by the write
        /// helpers and the apply callbacks, so they act as session-wide state.
        /// </summary>
        public static bool Silent = false;
        public static bool Verbose = false;
        public static bool Confirm = false;

        /// <summary>
        /// Console messages in this class go through these helpers, so /S suppresses them in one
        /// place; Console.ReadLine in the confirm callback is not affected.
        /// </summary>
        public static void ConsoleWrite(string s)
        {
            if (Silent) return;
            Console.Write(s);
        }

        public static void ConsoleWriteLine(string s)
        {
            if (Silent) return;
            Console.WriteLine(s);
        }

        public static void ConsoleWriteLine()
        {
            ConsoleWriteLine(String.Empty);
        }

        [STAThread]
        static int Main(string[] args)
        {
            try
            {
                // Context.Init must succeed before anything reads Context.Current, and any
                // exception it throws is reported as the first-run privilege case.
                Context.Init();
            }
            catch (System.Exception)
            {
                ConsoleWrite("You must run the program for the first time with " +
                    "administrator privileges.");

                return (int)ErrorCodes.InvalidParams;
            }

            bool DoAdd = false;
            bool DoPreset = false;
            bool ShowHelp = false;

            // Check parameters
            foreach (String arg in args)
            {
                // Switches are matched case-insensitively by upper-casing, so /silent, /Silent and
                // /S all set Silent.
                String argu = arg.ToUpper();
                if (argu == "/S" || argu == "/SILENT")
                    Silent = true;
                else if (argu == "/V" || argu == "/VERBOSE")
                    Verbose = true;
                else if (argu == "/CONFIRM")
                    Confirm = true;
            }

            // Verbose output would be hidden in a silent session, and the confirm prompt is
            // written with ConsoleWrite, so a silent /Confirm session would wait for Y/N/A with no
            // visible question; either switch therefore overrides /S.
            if (Verbose && Silent) Silent = false;
            if (Silent && Confirm) Silent = false;

            ConsoleWrite(Context.Current.Company + " ");
            ConsoleWrite(Context.Current.AppNameVer);
            ConsoleWrite(" - Console mode session ");
            ConsoleWriteLine(DateTime.Now.ToString());

            // This pass only checks that the /A:, /P: and /HELP switches are present; their values
            // are read again later in DoAutoMode.
            foreach (String arg in args)
            {
                if (arg.ToUpper().StartsWith("/A:")) //Add file/folder
                    DoAdd = true;
                if (arg.ToUpper().StartsWith("/P:"))
                    DoPreset = true;
                if (arg.ToUpper() == "/HELP")
                    ShowHelp = true;
            }

            // /HELP wins whenever it is present; otherwise both /A: and /P: are required, so "MFRC
            // /P:x" alone prints the usage and returns 1.
            if (DoAdd == false || DoPreset == false)
            {
                if (ShowHelp == false)
                {
                    ConsoleWriteLine("Usage:");
                    ConsoleWriteLine("MFRC /P:preset-name /A:filename|pathname|filemask");
                    ConsoleWriteLine("     [/R+] [/D+] [/F-] [/H+]");
                    ConsoleWriteLine("     [/COPE] [/Confirm] [/V] [/S]");
                    ConsoleWriteLine("- or -");
                    ConsoleWriteLine("MFRC /help    for detailed help.");

                    return (int)ErrorCodes.InvalidParams;
                }
            }

            if (ShowHelp)
                return ShowHelp_();
            else
                return DoAutoMode();
        }

        static int DoAutoMode()
        {
            // GetCommandLineArgs adds the program path as the first element, which matches none of
            // the switches, so these loops see the same switches Main did.
            String[] Args = System.Environment.GetCommandLineArgs();
            Preset p = null;
            new LettersCaseFilter();

            // ** Load Preset if specified ***
            foreach (String s in Args)
            {
                if (s.ToUpper().StartsWith("/P:"))
                {    
                    // For example "/P:mypreset" becomes "mypreset." plus PresetFileExtension,
                    // looked up in PresetPath; the break below means only the first /P: argument
                    // is used.
                    String presetFileName = s.Substring(3) + "." + Context.Current.PresetFileExtension;

                    p = new Preset(Path.Combine(Context.Current.PresetPath, presetFileName));
                    try
                    {
                        p.Load();
                        ConsoleWriteLine("Loaded preset: " + p.Name);
                    }
                    catch (Exception err)
                    {
                        ConsoleWriteLine("Preset error: " + err.Message);
                        ConsoleWriteLine("Session canceled.");
                        return (int) ErrorCodes.PresetError;
                    }
                    break;
                }
            }

            // p is set here because Main required a /P: argument and a failed load has already
            // returned.
            if (Verbose) 
                ConsoleWriteLine( p.FilterList.Count + " filters loaded");


            // *** Parse Parameters ***
            bool includeHidden = false;
            // With no mode switches only file names are added; /F- without /D falls back to
            // folders through the default below.
            bool incfiles = true;
            bool incdirs = false;
            bool folderRecur = false;
            bool cope = false;

            foreach (String s in Args)
            {
                String argu = s.ToUpper();

                if (argu == "/R" || argu == "/R+" || argu == "/RECURSIVE")
                    folderRecur = true;
                else if (argu == "/H" || argu == "/H+" || argu == "/HIDDEN")
                    includeHidden = true;
                else if (argu == "/D" || argu == "/D+" || argu == "/DIRS")
                    incdirs = true;
                else if (argu == "/F-" || argu == "/FILES-")
                    incfiles = false;
                else if (argu == "/COPE")
                    cope = true;
            }


            // Defaults: Add folders if no modes specified
            if (incfiles == false && incdirs == false)
                incdirs = true;


            // ***** Parse adders *****

            Adder ad = new Adder("*.*", null);

            // A single Adder is reused for every /A: argument, so these settings apply to all of
            // them.
            ad.IncFiles = incfiles;
            ad.IncFolders = incdirs;
            ad.IncHidden = includeHidden;
            // The callback prints one dot per progress report, giving feedback while a path is
            // scanned.
            ad.AdderProgress += new AdderProgressCallback(ad_AdderProgress);

            // The style is chosen by priority: /R gives RecurseSubFolders even when files are
            // excluded, otherwise FilesIncluded when files are wanted, else FoldersOnly.
            if (folderRecur)
                ad.FolderAddStyle = FolderAddStyle.RecurseSubFolders;
            else if (incfiles)
                ad.FolderAddStyle = FolderAddStyle.FilesIncluded;
            else
                ad.FolderAddStyle = FolderAddStyle.FoldersOnly;

            if (Verbose)
            {
                ConsoleWriteLine();
                ConsoleWriteLine("Mode: ");
                if (incfiles)
                    ConsoleWriteLine("Adding file names");
                if (incdirs)
                    ConsoleWriteLine("Adding folder names");
                if (includeHidden)
                    ConsoleWriteLine("Adding hidden file or folder names");
                if (folderRecur)
                    ConsoleWriteLine("Recursive");
                ConsoleWriteLine(String.Empty);
            }

            // ** Go over the args and check for adders **
            foreach (String s in Args)
            {
                String argu = s.ToUpper();
                if(argu.StartsWith("/A:")) // Adder item
                {
                    // The path is taken from the argument as given; GetFullFileName is called
                    // below only for paths that exist.
                    argu = s.Substring(3);

                    // Walk around a bug in the adder code.
                    if (!Path.IsPathRooted(argu))
                        argu = Path.Combine(Environment.CurrentDirectory, argu);

                    // Paths that exist are normalized by GetFullFileName; a mask such as "*.txt"
                    // is neither a file nor a folder and reaches AddPath unchanged.
                    if (File.Exists(argu) | Directory.Exists(argu))
                        argu = RenameItem.GetFullFileName(argu);

                    ConsoleWrite("Adding " + argu + " ");

                    try
                    {
                        // Make ad control Add.
                        ad.AddPath(argu);

                        // count is the list length before merging, so each argument's items go to
                        // the end, after those from earlier /A: arguments.
                        int count = Context.Current.RenameItemList.Count;
                        ConsoleWriteLine();
                        // Move items from Adder list to Renameitems list.
                        Context.Current.RenameItemList.InsertListAt(ad.RenameItemList, count);

                        // added is read before the clear below; the clear stops the same Adder
                        // from inserting these items again for the next /A: argument.
                        int added = ad.RenameItemList.Count;
                        if (Verbose) ConsoleWriteLine( added.ToString() + " items added");

                        // Clear adder list.
                        ad.RenameItemList.Clear();
                    }
                    catch(Exception err)
                    {
                        ConsoleWriteLine();
                        ConsoleWriteLine("Error: " + err.Message);
                        ConsoleWriteLine("Session canceled.");
                        return (int) ErrorCodes.AddError;
                    }
                }
            }

            ConsoleWriteLine("Added total of " +
                Context.Current.RenameItemList.Count + " items.");
            ConsoleWriteLine();


            // Apply filters to current list
            Context.Current.AppliedFilters.AddRange(p.FilterList);

            // Sort.
            if (p.SortFields != null)
            {
                ConsoleWrite("Sorting items .. ");
                // Sorting happens only when the preset defines sort fields, before names are
                // calculated, so the calculation sees the sorted order.
                Context.Current.RenameItemList.Sort(p.SortFields);
                ConsoleWriteLine( "Done");
            }


            // Calculate preview
            ConsoleWrite("Generating new names ");
            // The loop polls CalcingPreview, calling WaitForCalc with 200 and printing a dot each
            // round, so a long calculation shows progress.
            Context.Current.RenameItemList.StartCalcPreview(false);
            while (Context.Current.RenameItemList.CalcingPreview)
            {
                Context.Current.RenameItemList.WaitForCalc(200);
                ConsoleWrite(".");
            }
            ConsoleWriteLine();

            // Chcek for preview errors
            int errCount;
            // Any nonzero count cancels the session with PreviewError unless /COPE was given, in
            // which case the session continues to the apply step.
            errCount = Context.Current.RenameItemList.GetErrorCount(true);
            if (errCount != 0)
            {
                ConsoleWrite(errCount.ToString());
                ConsoleWrite(" items with preview errors");
                if (cope)
                {
                    ConsoleWriteLine(" will be ignored.");
                }
                else
                { 
                    // The leading ".\n" finishes the sentence begun by the two ConsoleWrite calls
                    // on the same line.
                    ConsoleWriteLine(".\nSession canceled.");
                    return (int)ErrorCodes.PreviewError;
                }
            }

            if (Verbose) ConsoleWriteLine(
                Context.Current.RenameItemList.GetChangedCount() + " items will be changed");

            ConsoleWriteLine("Applying changes ..");

            // Both handlers are attached just before Apply; ApplyConfirm's result is taken per
            // item, while ApplyProgress only reports.
            Context.Current.RenameItemList.ApplyProgress += 
                new ApplyProgressHandler(RenameItemList_ApplyProgress);
            Context.Current.RenameItemList.ApplyConfirm +=
                new ApplyProgressHandler(RenameItemList_ApplyConfirm);
            Context.Current.RenameItemList.Apply();

            ConsoleWriteLine("Saving Log ..");

            try
            {
                // A failed save returns SaveLogError even though Apply has already run.
                Context.Current.RenameItemList.UndoLog.Save();
            }
            catch (System.Exception err)
            {
                ConsoleWriteLine("Error: Failed to save log for the session: "
                    + err.Message);
                return (int)ErrorCodes.SaveLogError;
            }

            return (int)ErrorCodes.OK;
        }

        static int ShowHelp_()
        {
            String helpFileName = Context.Current.GetLocalFilePath("Help\\console.html");
            try
            {
                // Process.Start is given the path of an HTML file and returns OK once the start
                // succeeds, without waiting for the viewer.
                Process.Start(helpFileName);
            }
            catch (System.Exception err)
            {
                ConsoleWriteLine("Cannot show help file " + helpFileName + ": " + err.Message);
                return (int) ErrorCodes.OtherError;
            }
            return (int)ErrorCodes.OK;
        }

        static bool ad_AdderProgress(Adder sender)
        {
            ConsoleWrite(".");
            return false;
        }

        static bool RenameItemList_ApplyConfirm(object Sender, int Index, RenameItem ri, Log log)
        {
            // When Confirm is off, either never set or cleared by an earlier "A" answer, every
            // item is accepted without a prompt.
            if (Confirm == false) return true;
            
            String res = null;
            // The question repeats until the upper-cased reply is exactly Y, N or A, so an empty
            // line or "yes" asks again.
            do
            {
                ConsoleWrite("Confirm apply on: " + ri.FullPath + " [Y/N/A]? ");
                res = Console.ReadLine();
                res = res.ToUpper();
            }
            while (res != "Y" && res != "N" && res != "A");

            // "A" accepts this item and clears the static Confirm flag, so the remaining callbacks
            // return true at once.
            if (res == "A")
            {
                Confirm = false;
                return true;
            }

            return (res == "Y");
        }

        static bool RenameItemList_ApplyProgress(object Sender, int Index, RenameItem ri, Log log)
        {
            if (Verbose)
            {
                // Items with preview errors can reach Apply when /COPE is set, and this branch
                // prints their error instead of log text.
                if (ri.PreviewError != null)
                {
                    ConsoleWriteLine("Item: " + ri.FullPath);
                    ConsoleWriteLine("Preview Error: " + ri.PreviewError.Desc);
                }
                else
                {
                    // Otherwise the last entry in log.LogData is taken as this item's entry and
                    // its text is written out.
                    LogDataEntry LogEntry = (LogDataEntry) log.LogData[log.LogData.Count - 1];
                    StringBuilder sb = new StringBuilder();
                    LogEntry.GetText(sb);
                    ConsoleWrite(sb.ToString());
                }
            }

            return false;
        }
    }
}
