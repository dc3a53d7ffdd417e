// A stand-in for the game client, which cannot be had here. It skips the crypto handshake: a real
// client gets the prime and generator from an image service that this program lacks, and the
// server reads plain messages until message 1504 (InitRc4) arrives, so everything this program
// sends stays plain.
//
// Usage: GameClient [host] [port]   (defaults 127.0.0.1 and 21)
// Each stdin line is sent as one message: NAME-or-id arg arg...
//   NAME is a field of HabboEvents.Events (any case) or a number; args are
//   s:text  s:"text with spaces"  i:number  b:0|1
//   In a text, [n] stands for the character with code n, 0 to 31: s:"Fido[10]3[10]ffcc00".
// Every server message is printed as it arrives. An empty line or end of input quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameClient
{
    public static class Program
    {
        private static readonly Dictionary<string, short> EventIds = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<short, string> ComposerNames = new Dictionary<short, string>();
        private static volatile bool Stopping;

        public static int Main(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = 21;
            if (args.Length > 1 && !int.TryParse(args[1], out port))
            {
                Console.Error.WriteLine("usage: GameClient [host] [port]");
                return 2;
            }
            foreach (FieldInfo field in Constants(typeof(HabboEvents.Events)))
            {
                EventIds[field.Name] = (short)field.GetValue(null);
            }
            foreach (FieldInfo field in Constants(typeof(HabboEvents.Composers)))
            {
                short id = (short)field.GetValue(null);
                if (!ComposerNames.ContainsKey(id))
                {
                    ComposerNames[id] = field.Name;
                }
            }

            Connection connection;
            try
            {
                connection = new Connection(host, port);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot connect to " + host + ":" + port + ": " + e.Message);
                return 1;
            }
            using (connection)
            {
                Thread reader = new Thread(() => PrintMessages(connection));
                reader.IsBackground = true;
                reader.Start();

                string line;
                while ((line = Console.ReadLine()) != null && line.Trim().Length > 0)
                {
                    try
                    {
                        List<object> values = new List<object>();
                        short header = ParseLine(line, values);
                        connection.Send(header, values.ToArray());
                        Console.WriteLine("-> " + header);
                    }
                    catch (FormatException e)
                    {
                        Console.Error.WriteLine("error: " + e.Message);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("send failed: " + e.Message);
                    }
                }
                Stopping = true;
            }
            return 0;
        }

        private static IEnumerable<FieldInfo> Constants(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.IsLiteral && field.FieldType == typeof(short))
                {
                    yield return field;
                }
            }
        }

        private static void PrintMessages(Connection connection)
        {
            try
            {
                while (!connection.Closed && !Stopping)
                {
                    Message message = connection.Receive(1000);
                    if (message != null)
                    {
                        string name;
                        if (!ComposerNames.TryGetValue(message.Header, out name))
                        {
                            name = "?";
                        }
                        Console.WriteLine("<- " + message.Header + " " + name + " " + ShowBody(message.Body));
                    }
                }
                if (connection.Closed)
                {
                    Console.WriteLine("connection closed by server");
                }
            }
            catch (Exception e)
            {
                if (!Stopping)
                {
                    Console.WriteLine("receive stopped: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Bytes below 32 as [n], runs of the others decoded as UTF-8.
        /// </summary>
        private static string ShowBody(byte[] body)
        {
            StringBuilder text = new StringBuilder();
            int start = 0;
            for (int i = 0; i <= body.Length; i++)
            {
                if (i == body.Length || body[i] < 32)
                {
                    text.Append(Encoding.UTF8.GetString(body, start, i - start));
                    if (i < body.Length)
                    {
                        text.Append('[').Append(body[i]).Append(']');
                    }
                    start = i + 1;
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads "NAME-or-id arg arg..." into a header and the values; FormatException when bad.
        /// </summary>
        private static short ParseLine(string line, List<object> values)
        {
            List<string> tokens = Tokenize(line);
            short header;
            if (!short.TryParse(tokens[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out header)
                && !EventIds.TryGetValue(tokens[0], out header))
            {
                throw new FormatException("no event named " + tokens[0]);
            }
            for (int i = 1; i < tokens.Count; i++)
            {
                string token = tokens[i];
                string rest = token.Length >= 2 ? token.Substring(2) : "";
                if (token.StartsWith("s:", StringComparison.Ordinal))
                {
                    values.Add(Regex.Replace(rest, @"\[([12]?[0-9]|3[01])\]", m => ((char)int.Parse(m.Groups[1].Value)).ToString()));
                }
                else if (token.StartsWith("i:", StringComparison.Ordinal))
                {
                    int number;
                    if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    {
                        throw new FormatException("not an int: " + token);
                    }
                    values.Add(number);
                }
                else if (token == "b:0" || token == "b:1")
                {
                    values.Add(token == "b:1");
                }
                else
                {
                    throw new FormatException("bad argument " + token + " (use s:text, s:\"text\", i:number, b:0|1)");
                }
            }
            return header;
        }

        /// <summary>
        /// Splits on whitespace; a token starting s:" runs to the next double quote, which is
        /// dropped with the opening one.
        /// </summary>
        private static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }
                if (string.CompareOrdinal(line, i, "s:\"", 0, 3) == 0)
                {
                    int end = line.IndexOf('"', i + 3);
                    if (end < 0)
                    {
                        throw new FormatException("missing closing quote");
                    }
                    tokens.Add("s:" + line.Substring(i + 3, end - i - 3));
                    i = end + 1;
                    if (i < line.Length && !char.IsWhiteSpace(line[i]))
                    {
                        throw new FormatException("space expected after closing quote");
                    }
                }
                else
                {
                    int start = i;
                    while (i < line.Length && !char.IsWhiteSpace(line[i]))
                    {
                        i++;
                    }
                    tokens.Add(line.Substring(start, i - start));
                }
            }
            return tokens;
        }
    }
}
