/*
 * Interprets compiler console output. ParseOutput classifies each line through ParseLine as an
 * error, a warning or a note, and appends unrecognised lines to the last line kept. It then
 * replaces the Errors, Warnings and Messages arrays, and the overload with a flag afterwards drops
 * known warnings. ParseMemoryConsumptionInformation finds the program and data memory summary
 * lines and reads two hexadecimal numbers from each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNor.Transformers;
using System.Globalization;
using SystemWrapper.IO;


namespace BelreNor.Transformers
{
    public class C32Transformer : Transformer 
    {
        public override void ParseOutput(string[] toolOutput, bool suppressCommonToolWarnings)
        {
            // The filter runs only on the Warnings just produced, so errors and notes are never
            // filtered.
            ParseOutput(toolOutput);

            if (suppressCommonToolWarnings)
            {
                var customWarningList = new List<ToolTranscript>();

                foreach (var item in Warnings)
                {
                    // Licence-related notices and missing configuration-word warnings are dropped
                    // by substring match. Everything else is kept in its original order.
                    if (item.Message.Contains("ignored due to an invalid license") || 
                        item.Message.Contains("Disable the option or visit http://www.microchip.com/c32 to purchase a full standard-edition license"))
                        continue;

                    if (item.Message.Contains("missing configuration setting for config word"))
                        continue;

                    customWarningList.Add(item);
                }

                Warnings = customWarningList.ToArray();
            }
        }

        public override void ParseOutput(string[] toolOutput)
        {
            if (toolOutput == null)
                throw new ArgumentException("toolOutput passed null.");

            var errs = new List<ToolTranscript>();
            var warns = new List<ToolTranscript>();
            var msgs = new List<ToolTranscript>();

            // Continuation target: unrecognised lines are appended to this transcript's Message.
            // Because the object is already in its list, the appended text shows up there as well.
            ToolTranscript lastProcessedLine = null;
            foreach (var line in toolOutput)
            {
                var transcript = ParseLine(line);

                switch (transcript.Type)
                {
                    case ToolTranscriptType.Message:
                        msgs.Add(transcript);
                        break;
                    case ToolTranscriptType.Warning:
                        warns.Add(transcript);
                        break;
                    case ToolTranscriptType.Error:
                        errs.Add(transcript);
                        break;
                    default:
                        // Before any recognised line, the first unrecognised one becomes the
                        // target. That line, and the lines appended to it, appear in no list.
                        if (lastProcessedLine != null)
                        {
                            string contents = line.Replace("\r", Environment.NewLine);
                            // Appended text keeps its own line break. For example, a note followed
                            // by an indented source line yields a two-line message.
                            lastProcessedLine.Message = lastProcessedLine.Message + Environment.NewLine + contents.Trim();

                            continue;
                        }
                        break;
                }
                lastProcessedLine = transcript;
            }

            // Each call replaces all three arrays, so the results of an earlier call are not kept.
            Errors = errs.ToArray();
            Warnings = warns.ToArray();
            Messages = msgs.ToArray();
        }

        /// <summary>
        /// Parses "file:line:col: kind: message" or "file:line: kind: message". Line and column fall
        /// back to 1 when they are not numeric.
        /// </summary>
        private static ToolTranscript ParseLine(string line)
        {
            string trimmed_line = line.Trim();

            ToolTranscript transcript = new ToolTranscript();
            transcript.Type = ToolTranscriptType.None;
            // Until a kind is recognised, the transcript stays of type None with the raw line as
            // its message, and ParseOutput treats such a transcript as a continuation.
            transcript.Message = line;

            int idxFirstColon; string token;
            // These prefixes mark output whose file, line and column fields are empty or zero.
            // Trace ":0:0: warning: x": skipping three characters leaves "0: warning: x", the
            // leading "0:" is then cut, and "warning" and "x" become the kind and the message.
            if (trimmed_line.StartsWith(":::") ||
                     trimmed_line.StartsWith(":0::") ||
                     trimmed_line.StartsWith("::0:") ||
                     trimmed_line.StartsWith(":0:0:"))
            {
                trimmed_line = line.Substring(3);
                if (trimmed_line.StartsWith("0"))
                    trimmed_line = trimmed_line.Substring(2);
                else if (trimmed_line.StartsWith(":"))
                    trimmed_line = trimmed_line.Substring(1);

                idxFirstColon = trimmed_line.IndexOf(':');
                if (idxFirstColon < 0)
                    return transcript;

                transcript.Filename = string.Empty;
                token = trimmed_line.Substring(0, idxFirstColon).Trim().ToLower();
                transcript.Message = trimmed_line.Substring(idxFirstColon + 1).Trim();
            }
            else
            {
                if (trimmed_line.ToLower().StartsWith("pic32-gcc.exe"))
                {
                    transcript.Filename = "pic32-gcc.exe";
                    transcript.LineNumber = transcript.ColumnNumber = 1;
                    transcript.Message = trimmed_line.Substring("pic32-gcc.exe:".Length).Trim();
                    transcript.Type = ToolTranscriptType.Error;
                    return transcript;
                }

                if (trimmed_line.Count(x => x == ':') < 2)
                    return transcript;

                // first colon
                int idxPos = trimmed_line[1] == ':' && (trimmed_line[2] == '\\' || trimmed_line[2] == '/') ? 2 : 0;
                int firstCol = trimmed_line.IndexOf(':', idxPos);
                transcript.Filename = trimmed_line.Substring(0, firstCol).Trim();
                trimmed_line = trimmed_line.Substring(firstCol, trimmed_line.Length - firstCol);
                idxPos = trimmed_line.IndexOf(':', 1);

                // second colon
                int thirdCol = trimmed_line.IndexOf(':', idxPos + 1);
                int fourthCol = trimmed_line.IndexOf(':', thirdCol + 1);

                string line_no = trimmed_line.Substring(1, idxPos - 1);
                int parsed;
                if (!int.TryParse(line_no, out  parsed))
                {
                    transcript.LineNumber = 1;
                }
                else
                {
                    transcript.LineNumber = parsed;
                }

                int len = (thirdCol - idxPos - 1);
                if(len < 0)
                {
                    transcript.ColumnNumber = 1;
                    transcript.Message = trimmed_line.Substring(idxPos +  1, trimmed_line.Length - idxPos - 1).Trim();
                    transcript.Type = ToolTranscriptType.Error;
                    return transcript;
                }

                line_no = trimmed_line.Substring(idxPos + 1, thirdCol - idxPos - 1);
                if (!int.TryParse(line_no, out  parsed))
                {
                    // No column number: the kind follows the line number, as in
                    // "main.c:10: error: message".
                    transcript.ColumnNumber = 1;
                    // After the shift, the kind is read between the colon that ends the line
                    // number and the next colon.
                    fourthCol = thirdCol;
                    thirdCol = idxPos;
                }
                else
                {

                    line_no = trimmed_line.Substring(idxPos + 1, len);
                    transcript.ColumnNumber = parsed;
                }

                // Without a colon after the kind, the file, line and column are filled in but the
                // type stays None, so ParseOutput appends the line as a continuation.
                if (fourthCol < 0)
                    return transcript;

                transcript.Message = trimmed_line.Substring(fourthCol + 1, trimmed_line.Length - fourthCol - 1).Replace("\r", Environment.NewLine).Trim();
                token = trimmed_line.Substring(thirdCol + 1, fourthCol - thirdCol - 1).Trim().ToLower();
            }

            switch (token)
            {
                case "note":
                    transcript.Type = ToolTranscriptType.Message;
                    break;
                case "fatal error":
                case "error":
                    transcript.Type = ToolTranscriptType.Error;
                    break;
                case "warning":
                    transcript.Type = ToolTranscriptType.Warning;
                    break;
                // Any other kind restores the whole raw line as the message and leaves the type
                // None.
                default:
                    transcript.Message = line;
                    break;
            }

            return transcript;
        }

        /// <summary>
        /// Both summaries are required. If either one is missing, a FormatException is thrown and
        /// nothing is returned.
        /// </summary>
        public override ToolMemoryConsumptionInfo ParseMemoryConsumptionInformation(string[] toolOutput)
        {
            if (toolOutput == null)
                throw new ArgumentException("toolOutput passed null.");


            var consumptionInfo = new ToolMemoryConsumptionInfo();

            int ptotal, pconsumed;
            if (!_GetMemoryInformation(toolOutput, "Total Program Memory used", out ptotal, out pconsumed))
                throw new FormatException("No information regarding Program Memory Consumption found.");

            consumptionInfo.ProgramMemoryTotal = ptotal;
            consumptionInfo.ProgramMemoryConsumed = pconsumed;

            int dtotal, dconsumed;
            if (!_GetMemoryInformation(toolOutput, "Total Data Memory used", out dtotal, out dconsumed))
                throw new FormatException("No information regarding Data Memory Consumption found.");

            consumptionInfo.DataMemoryTotal = dtotal;
            consumptionInfo.DataMemoryConsumed = dconsumed;

            return consumptionInfo;
        }

        /// <summary>
        /// Only the first line that contains the token is used. After the token, the first 'x'
        /// marks the consumed value and the next 'x' marks the total, and each is read up to the
        /// following space. For example, "Total Data Memory used : 0x10 0x100" gives consumed 16
        /// and total 256.
        /// </summary>
        public bool _GetMemoryInformation(string[] toolOutput, string token, out int total, out int consumed)
        {
            consumed = total = 0;

            int idxWithinLine = 0;
            var line = _SearchWithinInput(toolOutput, token, out idxWithinLine);
            if (line == null)
                return false;

            idxWithinLine = idxWithinLine + token.Length;
            idxWithinLine = line.IndexOf('x', idxWithinLine);
            consumed = _GetHexNumberFromString(line, idxWithinLine + 1);
            idxWithinLine = idxWithinLine + 1;
            idxWithinLine = line.IndexOf('x', idxWithinLine);
            total = _GetHexNumberFromString(line, idxWithinLine + 1);

            return true;
        }

        private string _SearchWithinInput(string[] linesToSearch, string stringToSearch, out int indexWithinLine)
        {
            foreach (var line in linesToSearch)
            {
                int found = line.IndexOf(stringToSearch);
                if (found > -1)
                {
                    indexWithinLine = found;
                    return line;
                }
            }

            indexWithinLine = -1;
            return null;
        }

        private int _GetHexNumberFromString(string line, int indexWhereNumberBegins)
        {
            int indexAfterHexnumber = line.IndexOf(' ', indexWhereNumberBegins);
            // A number at the end of the line runs to the end of the line.
            indexAfterHexnumber = indexAfterHexnumber < 0 ? line.Length : indexAfterHexnumber;

            int hexnumber = 0;
            string hexString = line.Substring(indexWhereNumberBegins, indexAfterHexnumber - indexWhereNumberBegins);

            // Text that is not valid hexadecimal yields 0, because TryParse leaves its output at 0
            // on failure.
            int.TryParse(hexString, NumberStyles.HexNumber, null, out hexnumber);
            return hexnumber;
        }

    }
}
