using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix
{
    /// <summary>
    /// The edit kernel32's WritePrivateProfileString makes, for systems without kernel32 (Mono):
    /// sets key=value in [section] (adding either when missing, creating the file when absent), a
    /// null value deletes the key and a null key deletes the section. Names match without regard to
    /// case. Returns 1 on success and 0 on failure, like the Windows call.
    /// </summary>
    internal static class PrivateProfile
    {
        internal static long Write(string section, string key, string value, string iniFilePath)
        {
            if (section == null || string.IsNullOrEmpty(iniFilePath))
                return 0;

            try
            {
                var lines = new List<string>(File.Exists(iniFilePath) ? File.ReadAllLines(iniFilePath) : new string[0]);
                int start = -1, end = lines.Count;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (!line.StartsWith("[")) continue;
                    if (start >= 0) { end = i; break; }
                    int close = line.IndexOf(']');
                    string name = (close > 0 ? line.Substring(1, close - 1) : line.Substring(1)).Trim();
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase)) start = i;
                }

                if (key == null)
                {
                    if (start >= 0) lines.RemoveRange(start, end - start);
                }
                else
                {
                    int found = -1;
                    for (int i = start + 1; start >= 0 && i < end; i++)
                    {
                        int eq = lines[i].IndexOf('=');
                        if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase)) { found = i; break; }
                    }

                    if (value == null)
                    {
                        if (found >= 0) lines.RemoveAt(found);
                    }
                    else if (found >= 0)
                    {
                        lines[found] = key + "=" + value;
                    }
                    else if (start >= 0)
                    {
                        // New keys go after the section's last non-blank line.
                        int at = end;
                        while (at - 1 > start && lines[at - 1].Trim().Length == 0) at--;
                        lines.Insert(at, key + "=" + value);
                    }
                    else
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + value);
                    }
                }

                File.WriteAllLines(iniFilePath, lines);
                return 1;
            }
            catch (IOException)
            {
                return 0;
            }
            catch (UnauthorizedAccessException)
            {
                return 0;
            }
        }
    }
}
