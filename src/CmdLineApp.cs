/*
 * Parses command-line arguments against a table of options that a subclass fills through
 * AddCmdLineOption, and then runs the subclass's Main. Enter marks each matched option as set and
 * keeps the other arguments, in order, in m_opttail. An unknown option prints the usage and
 * returns 2 before Main. AdjustCmdLineOptions then decides whether Main runs; by default a set -h
 * prints the usage and makes Enter return 0.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LR.App
{
    //
    // Base class of a command-line program: it keeps the table of
    // options, reads the arguments in Enter, and prints the usage.
    //
    public abstract class CmdLineApp {

        class Option {
            public string m_name;
            public char m_letter;
            public string m_form;
            public string m_help;
            /// <summary>
            /// Only Enter sets this, and nothing clears it, so a second call to Enter keeps the
            /// options set by the first.
            /// </summary>
            public bool m_set;
        }

        List<Option> m_options = new List<Option>();

        // The arguments that are not options, in order.
        protected string[] m_opttail;

        protected CmdLineApp() {
            AddCmdLineOption("help", 'h', false, false,
                "false", "-h", "print this help."
                );
        }

        protected TextWriter StdOut {
            get {
                return Console.Out;
            }
        }

        protected virtual string[] UsageLines {
            get {
                return new string[0];
            }
        }

        //
        // Registers an option by its long name and its letter.  The two
        // flags and the default are kept by no caller, so they are unused.
        //
        protected void AddCmdLineOption(string name, char letter, bool hasArg, bool required,
                                        string defaultValue, string form, string help) {
            Option opt = new Option();
            opt.m_name = name;
            opt.m_letter = letter;
            opt.m_form = form;
            opt.m_help = help;
            m_options.Add(opt);
        }

        protected bool IsOptionSet(char letter) {
            return m_options.Exists(opt => opt.m_letter == letter && opt.m_set);
        }

        protected void Usage() {
            foreach (string line in UsageLines) {
                StdOut.WriteLine(line);
            }

            foreach (Option opt in m_options) {
                // For the built-in help option this prints "-h, --help  print this help.".
                StdOut.WriteLine("{0}, --{1}  {2}", opt.m_form, opt.m_name, opt.m_help);
            }
        }

        /// <summary>
        /// Returning false makes Enter return 0 without calling Main, so an override keeps the -h
        /// behaviour only by calling this base method.
        /// </summary>
        protected virtual bool AdjustCmdLineOptions() {
            if (IsOptionSet('h')) {
                Usage();
                return false;
            }

            return true;
        }

        protected abstract int Main();

        public int Enter(string[] args) {
            List<string> tail = new List<string>();

            foreach (string arg in args) {
                // Plain arguments and options may be mixed: for "a -h b", the tail is {"a", "b"}
                // and help is set.
                if (! arg.StartsWith("-")) {
                    tail.Add(arg);
                    continue;
                }

                // Only an exact "--name" or "-letter" matches, so "-hx", "--help=1" and a lone "-"
                // are unknown.
                Option opt = m_options.Find(o => arg == "--" + o.m_name || arg == "-" + o.m_letter);

                if (opt == null) {
                    Console.Error.WriteLine("unknown option: {0}", arg);
                    Usage();
                    return 2;
                }

                opt.m_set = true;
            }

            m_opttail = tail.ToArray();

            if (! AdjustCmdLineOptions()) {
                return 0;
            }

            return Main();
        }
    }
}
