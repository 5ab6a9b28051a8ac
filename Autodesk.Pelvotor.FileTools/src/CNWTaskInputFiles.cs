/*
 * Expands a list of folder-plus-wildcard file specs into the matching file paths, keeping only
 * files whose extension is allowed. CNWFileSystem wraps the System.IO calls in virtual methods so
 * a substitute can stand in for the disk. ExpandWithDuplicates walks m_file_specs in order and
 * lists each folder without recursion. A "*.*" spec gets a special rule: a .nwc file is kept only
 * when no other file in the same folder shares its base name. Expand wraps that stream and drops
 * repeats, comparing paths case-insensitively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Pelvotor.FileTools
{

    /// <summary>
    /// Each member is virtual so a derived class can replace disk access, for example to supply a
    /// fixed file list.
    /// </summary>
    public class CNWFileSystem
    {
        public virtual FileInfo[] Get(string dir, string pattern)
        {
            // A null, empty or whitespace folder yields no files instead of letting DirectoryInfo
            // throw.
            if (string.IsNullOrWhiteSpace(dir))
            {
                return new FileInfo[0];
            }

            DirectoryInfo di = new DirectoryInfo(dir);
            return di.GetFiles(pattern, System.IO.SearchOption.TopDirectoryOnly);
        }

        public virtual bool Exists(string file)
        {
            return File.Exists(file);
        }

        public virtual bool DirExists(string dir)
        {
            return Directory.Exists(dir);
        }

        /// <summary>
        /// Attempt to tell if we have access to a folder (folder may be protected, but we might still have full read rights to it).
        /// </summary>
        public virtual bool TestDir(string dir)
        {
            Directory.EnumerateFiles(dir);
            return true;
        }

        public virtual void CreateDir(string directory)
        {
            if (Exists(directory) == false)
            {
                Directory.CreateDirectory(directory);
            }
        }
    }

    public class CNWTaskInputFiles
    {
        public List<string> m_file_specs = new List<string>();

        /// <summary>
        /// Deduplication is by lowercased path, and the first spelling met is the one yielded. For
        /// example, C:\A\x.dwg followed by c:\a\X.DWG yields only C:\A\x.dwg. Results stream
        /// lazily, so the folders are read while the caller enumerates.
        /// </summary>
        public IEnumerable Expand(List<string> allowable_exts, CNWFileSystem fs)
        {
            Dictionary<string, object> seen = new Dictionary<string, object>();
            foreach (string fn in ExpandWithDuplicates(allowable_exts, fs))
            {
                string fn_lower = fn.ToLower();
                if (seen.ContainsKey(fn_lower) == false)
                {
                    seen.Add(fn_lower, null);
                    yield return fn;
                }
            }
        }

        /// <summary>
        /// Specs are handled in list order, so a file matched by two specs appears twice here.
        /// </summary>
        public IEnumerable ExpandWithDuplicates(List<string> allowable_exts, CNWFileSystem fs)
        {
            foreach (string file_spec in m_file_specs)
            {
                string directory = Path.GetDirectoryName(file_spec);
                string wild_card = Path.GetFileName(file_spec);

                // Worked case for a folder holding a.dwg, a.nwc and b.nwc. The set starts as
                // {a.nwc, b.nwc}, and a.dwg removes a.nwc. The loop then yields a.dwg (if its
                // extension is allowed) and b.nwc, but not a.nwc.
                if (wild_card == "*.*")
                {
                    HashSet<string> agreeable_nwcs = new HashSet<string>();
                    var files = fs.Get(directory, "*.nwc");
                    foreach (var fi in files)
                    {
                        // Set keys are lowercased full paths, so the later Contains check must
                        // also lowercase.
                        var fn = Path.Combine(fi.DirectoryName, fi.FullName).ToLower();
                        agreeable_nwcs.Add(fn);
                    }
                    var all_files = fs.Get(directory, wild_card);
                    if (agreeable_nwcs.Count > 0)
                    {
                        foreach (var fi in all_files)
                        {
                            if (fi.Extension.ToLower() != ".nwc")
                            {
                                // Builds the .nwc twin of a non-.nwc file, so that the twin is
                                // struck from the set.
                                var fn = Path.Combine(fi.DirectoryName, Path.GetFileNameWithoutExtension(fi.FullName) + ".nwc").ToLower();
                                agreeable_nwcs.Remove(fn);
                                // Once every candidate has been struck, scanning the rest of the
                                // folder can't change the result.
                                if (agreeable_nwcs.Count == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    foreach (var fi in all_files)
                    {
                        var fn = fi.FullName;
                        var ext = Path.GetExtension(fn).ToLower();
                        // Allowed non-.nwc files always pass, but a .nwc file must also have
                        // survived the twin check above.
                        if (IsAcceptable(fn, allowable_exts) == true)
                        {
                            if (ext == ".nwc")
                            {
                                if (agreeable_nwcs.Contains(fn.ToLower()))
                                {
                                    yield return fn;
                                }
                            }
                            else
                            {
                                yield return fn;
                            }
                        }
                    }
                }
                else
                {
                    foreach (FileInfo file in fs.Get(directory, wild_card))
                    {
                        if (IsAcceptable(file.FullName, allowable_exts) == true)
						{
							yield return file.FullName;
						}
                    }
                }
            }
        }

        /// <summary>
        /// A direct match of the lowercased extension against the list settles most cases.
        /// Otherwise the name is placed in a one-file CDummyFileSystem and tested against a
        /// "*"+extension pattern for each allowed extension. The first pattern that yields a file
        /// accepts it, and an empty list rejects it.
        /// </summary>
        public bool IsAcceptable(string filename, List<string> allowable_exts)
        {
            var ext = Path.GetExtension(filename).ToLower();
            if (allowable_exts.Contains(ext))
            {
                return true;
            }
            CDummyFileSystem dummyfs = new CDummyFileSystem();
            dummyfs.m_files.Add(filename);
            string directory = Path.GetDirectoryName(filename);
            foreach (string allowable_ext in allowable_exts)
            {
                FileInfo[] files = dummyfs.Get(directory, "*" + allowable_ext);
                if (files.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
