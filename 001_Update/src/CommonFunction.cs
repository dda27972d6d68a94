/*
 * Parses and writes ini-style text files through a two-level dictionary of section name, then key,
 * then value. A file is read into lines with getFileContent, turned into the dictionary by
 * getIniFileContentToDic, read with getIniValueFromDic or changed with updateDictionaryValue, then
 * written back with changeDictionaryToListString and saveFileContent. That round trip keeps only
 * section headers and key=value lines, so comments, blank lines and lines before the first header
 * are not written back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Update
{
    /// <summary>
    /// 文件与ini配置的通用方法
    /// </summary>
    public static class CommonFunction
    {
        /// <summary>
        /// 读取文本文件的所有行，文件不存在时返回空数组
        /// </summary>
        public static string[] getFileContent(string filePath)
        {
            // A missing file gives an empty array, so parsing it yields an empty dictionary rather
            // than an error.
            return File.Exists(filePath) ? File.ReadAllLines(filePath) : new string[0];
        }

        /// <summary>
        /// 保存所有行到文本文件
        /// </summary>
        public static void saveFileContent(string filePath, List<string> lines)
        {
            File.WriteAllLines(filePath, lines);
        }

        /// <summary>
        /// 读取ini文件到字典：节 -> (键 -> 值)
        /// </summary>
        /// <param name="trim">是否去掉键和值两端的空白</param>
        public static Dictionary<string, Dictionary<string, string>> getIniFileContentToDic(string filePath, bool trim)
        {
            var dic = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> section = null;
            foreach (string line in getFileContent(filePath))
            {
                string text = line.Trim();
                // Headers are found on the trimmed line, so "  [Version]  " still opens the
                // section named Version.
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    string name = text.Substring(1, text.Length - 2);
                    // A section name seen twice reuses its first dictionary, so keys from both
                    // blocks merge, and a later duplicate key overwrites the earlier one.
                    if (!dic.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>();
                        dic.Add(name, section);
                    }
                }
                else if (section != null && text.IndexOf('=') > 0 && !text.StartsWith(";"))
                {
                    string source = trim ? text : line;
                    // The split is at the first '=', so "k=a=b" gives key "k" and value "a=b";
                    // with trim false, "  a = b" keeps key "  a " and value " b".
                    int pos = source.IndexOf('=');
                    string key = source.Substring(0, pos);
                    string value = source.Substring(pos + 1);
                    section[trim ? key.Trim() : key] = trim ? value.Trim() : value;
                }
            }
            return dic;
        }

        /// <summary>
        /// 取得字典中指定节、键的值，没有时返回空字符串
        /// </summary>
        public static string getIniValueFromDic(string section, string key, Dictionary<string, Dictionary<string, string>> dic)
        {
            Dictionary<string, string> keys;
            string value;
            if (dic.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
            {
                return value;
            }
            // An empty string is returned both for a missing key and for a key whose value is
            // empty.
            return "";
        }

        /// <summary>
        /// 修改字典中指定节、键的值
        /// </summary>
        /// <param name="addIfMissing">节或键不存在时是否新增</param>
        public static void updateDictionaryValue(string section, string key, string value, Dictionary<string, Dictionary<string, string>> dic, bool addIfMissing)
        {
            Dictionary<string, string> keys;
            if (!dic.TryGetValue(section, out keys))
            {
                if (!addIfMissing)
                {
                    return;
                }
                keys = new Dictionary<string, string>();
                dic.Add(section, keys);
            }
            // With addIfMissing false, only a key that already exists in an existing section is
            // changed; nothing new is created.
            if (keys.ContainsKey(key) || addIfMissing)
            {
                keys[key] = value;
            }
        }

        /// <summary>
        /// 把字典转换成ini文件的各行
        /// </summary>
        public static List<string> changeDictionaryToListString(Dictionary<string, Dictionary<string, string>> dic)
        {
            var lines = new List<string>();
            foreach (var section in dic)
            {
                lines.Add("[" + section.Key + "]");
                // Lines are written as key=value with no spaces, in each dictionary's enumeration
                // order.
                lines.AddRange(section.Value.Select(kv => kv.Key + "=" + kv.Value));
            }
            return lines;
        }
    }
}
