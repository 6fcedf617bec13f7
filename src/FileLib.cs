using System;
using System.IO;

namespace LR.IO
{
    public class FileLib {

        //
        // A path inside the current directory is returned relative to
        // it; any other path is returned as its full path.
        //
        public static string RelativeName(string path) {
            string full = Path.GetFullPath(path);
            string rel = Path.GetRelativePath(Environment.CurrentDirectory, full);

            if (rel == ".." || rel.StartsWith(".." + Path.DirectorySeparatorChar) || Path.IsPathRooted(rel)) {
                return full;
            }

            return rel;
        }
    }
}
