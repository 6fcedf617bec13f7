/*
 * Finds each named program in the current directory and then in each PATH directory, trying the
 * bare name and the .com, .exe, .bat and .cmd suffixes, and prints each match as a relative name.
 * The -a flag, stored in m_optListAll by AdjustCmdLineOptions and read by Which and IsValid,
 * decides whether the search stops at the first hit or reports every suffix and directory.
 */
using System;
using System.IO;

namespace Shell.NET.Which
{
    class NamespaceDoc
    {
    }

    public class App : LR.App.CmdLineApp {

        // --listall 
        bool m_optListAll;

        [STAThread]
	    static void Main(string[] args) {
		    LR.App.CmdLineApp app = new Shell.NET.Which.App();
		    // The value from Enter becomes the process exit code.
		    Environment.Exit(app.Enter(args));
	    }

        protected App() {
		    AddCmdLineOption("listall", 'a', false, false, 
			    "false", "-a", "find all versions."
			    );
   	    }

        protected override string[] UsageLines {
            get {
                return new string[] {
		            "usage: Which [options] filename+"
	            };
            }
        }

        protected override bool AdjustCmdLineOptions() {
    		//
	        // Very much like the base class function, except that
	        // we have additional options.  For options that are
	        // meant to be stored in a member, do the work in this
	        // function.
	        //
	        if (! base.AdjustCmdLineOptions()) {
                return false;
            }

	        m_optListAll = IsOptionSet('a');

            return true;
        }

        protected override int Main() {
            // With no names, usage is shown and 2 is returned; whether any name is found never
            // changes the 0 result.
            if (m_opttail == null || m_opttail.Length < 1) {
		        Usage();
		        return 2;
	        }

            foreach (string name in m_opttail) {
                Which(name);
            }

            return 0;
        }

        void Which(string name) {

            //
            // 1 - Check in the current directory
            //
            if (IsValid(Environment.CurrentDirectory, name)) {

                // Without -a, a hit in the current directory ends the search, so PATH is never
                // read.
                if (! m_optListAll) { 
                    return;
                }
            }

            //
            // 2 - Check in the PATH
            //
            String path;

		    path = Environment.GetEnvironmentVariable("PATH");
		    if (path == null) {
                // With no PATH variable, only the current directory has been searched.
                return;
            }

            foreach (string dir in path.Split(Path.PathSeparator)) {

                if (IsValid(dir, name)) {

                    if (! m_optListAll) { 
                        break;
                    }
                }
            } 
        }

        bool IsValid(string path, string name) {

            string prgmname = Path.Combine(path, name);
            string[] versions = new string[] { "", ".com", ".exe", ".bat", ".cmd" };

            bool found = false;

            foreach (string suff in versions) {
                // CheckProgram is called before found is tested, so with -a every suffix is still
                // checked and printed; e.g. git.exe and git.cmd both print.
                found = CheckProgram(prgmname, suff) || found;

                if (found && ! m_optListAll) {
                    return true;
                }
            }

            return found;
        }

        private bool CheckProgram(string prgm, string suff) {
            string prog = prgm + suff;

            if (File.Exists(prog)) {
                // Each match is printed at the moment it is found, so callers only track the
                // boolean.
                StdOut.WriteLine("{0}", LR.IO.FileLib.RelativeName(prog));
                return true;
            }

            return false;
        }
    }
}
