/*
 * Reads a text file of command definitions, strips its C-style comments, and turns each
 * COMMAND_n(...) call into a Param with a name, a description and pairs of value description and
 * default value. ParseCommandLineArgsFile finds the calls with a regular expression. It passes the
 * text inside each call's outer parentheses to GetParameterList, which splits it on top-level
 * commas. Entries build up across calls and are sorted by name only when Params is next read after
 * a change.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace DRARORO
{
    public class CommandLineParams
    {
        public struct Value
        {
            public string Description;
            public string DefaultValue;
        }

        public struct Param
        {
            public string Name;
            public string Description;
            public List<Value> Values;
        }

        List<Param> mParams = new List<Param>();
        bool mNeedsSort = false;

        /// <summary>
        /// Sorts in place with string.CompareTo, so the order is culture-sensitive, and hands back
        /// the live list itself.
        /// </summary>
        public List<Param> Params
        {
            get
            {
                if (mNeedsSort)
                {
                    mParams.Sort(delegate(Param x, Param y){return x.Name.CompareTo(y.Name);});
                    mNeedsSort = false;
                }
                return mParams;
            }
        }

        public void ParseCommandLineArgsFile(string fileName)
        {
            string contents = File.ReadAllText(fileName);
            // Block comments are removed first, matched lazily across newlines, so a // inside one
            // cannot reach the later steps.
            contents = Regex.Replace(contents,  @"(/\*(?:.|\n)*?\*/)", "");
            // A // comment after a quote, word character or semicolon is cut off, keeping that
            // character and the line break; the next step drops any remaining comment with its
            // newline.
            contents = Regex.Replace(contents,  @"(\""|\w|\;)(( |\t)*//.*\n)", "$1\n");
            contents = Regex.Replace(contents,  @"(( |\t)*//.*\n)", "");
	     
            // The balancing group depth lets the contents hold nested parentheses, so COMMAND_2(a,
            // f(b)) captures "a, f(b)" whole.
            Regex findParamRegEx = new Regex(@"COMMAND_(?<numParams>\d*)\s*\((?<contents>(?>[^\(\)]+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!)))\)");
            MatchCollection matches = findParamRegEx.Matches(contents + Environment.NewLine);
	     
            foreach (Match match in matches)
            {
                string paramContents = match.Result("${contents}");
                List<string> paramList = GetParameterList(paramContents);

                // Example: "\"-port\", \"Port\\n\", \"number\", 80" gives Name -port and
                // Description Port, with the quotes and the literal \n removed, plus one Value
                // (number, 80). A call with fewer than two items is dropped, and an odd last item
                // has no pair and is ignored.
                if (paramList.Count > 1)
                {
                    Param param = new Param();
                    param.Name = paramList[0].Replace("\"", "").Trim();
                    param.Description = paramList[1].Replace("\"", "").Replace("\\n", "").Trim();
                    param.Values = new List<Value>();

                    for (int i = 2; i + 1 < paramList.Count; i += 2)
                    {
                        Value value = new Value();
                        value.Description = paramList[i].Replace("\"", "").Trim();
                        value.DefaultValue = paramList[i + 1].Replace("\"", "").Trim();

                        param.Values.Add(value);
                    }

                    mParams.Add(param);
                    mNeedsSort = true;
                }
            }
        }

        /// <summary>
        /// Splits on commas outside quotes and outside parentheses, keeping quotes and nested
        /// parentheses in the pieces. Blank pieces are dropped, so "a,,b" yields a and b.
        /// </summary>
        private List<string> GetParameterList(string contents)
        {
            string buffer = "";
            List<string> result = new List<string>();
            int parenDepth = 0;
            bool inQuote = false;

            for (int i = 0; i < contents.Length; ++i)
            {
                char nextChar = contents[i];
                if (parenDepth > 0)
                {
                    if (nextChar == ')')
                    {
                        --parenDepth;
                    }
                    else if (nextChar == '(')
                    {
                        ++parenDepth;
                    }
                }
                else if (inQuote)
                {
                    // A quote preceded by a backslash is escaped and keeps the string open.
                    if (nextChar == '\"' && (i == 0 || contents[i - 1] != '\\'))
                    {
                        inQuote = false;
                    }
                }
                else if ('(' == nextChar)
                {
                    ++parenDepth;
                }
                else if ('\"' == nextChar)
                {
                    inQuote = true;
                }
                else if (',' == nextChar)
                {
                    buffer = buffer.Trim();
                    if (buffer.Length > 0)
                    {
                        result.Add(buffer);
                    }
                    buffer = "";
                    continue;
                }

                buffer += nextChar;
            }

            buffer = buffer.Trim();
            if (buffer.Length > 0)
            {
                result.Add(buffer);
            }
            return result;
        }
        
    }
}
