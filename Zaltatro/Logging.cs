using Zaltatro.Source.Core;
using System;
using System.Reflection;

namespace Zaltatro
{
    public static class Logging
    {
        #region Public Fields
        public const bool Initialized = true;

        /// <summary>
        /// Line is a composite format string filled from Param, so any literal braces in Line must
        /// be doubled or WriteLine throws a FormatException.
        /// </summary>
        public static void PrintLog(string Line, params object[] Param)
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.Write(DateTime.Now);
            Console.ForegroundColor = ConsoleColor.DarkCyan;
            Console.Write(" [#] ");
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine(Line, Param);
            Console.ResetColor();
        }

        /// <summary>
        /// Same layout as the other overload, but the message text takes the caller's colour;
        /// ResetColor afterwards restores the console default.
        /// </summary>
        public static void PrintLog(string Line, ConsoleColor Color, params object[] Param)
        {
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.Write(DateTime.Now);
            Console.ForegroundColor = ConsoleColor.DarkCyan;
            Console.Write(" [#] ");
            Console.ForegroundColor = Color;
            Console.WriteLine(Line, Param);
            Console.ResetColor();
        }

        /// <summary>
        /// Never returns. With Command false it only consumes input lines, which keeps the calling
        /// thread blocked. With Command true each line is upper-cased and looked up, so typing
        /// clear runs the CLEAR entry.
        /// </summary>
        public static void Freeze(bool Command)
        {
            while (true)
            {
                if (Command)
                {
                    var Read = Console.ReadLine();
                    if (Read == null) // the console is closed: the server goes on without it
                        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                    // Every key in ConsoleCommands.Commands is upper case, so this lookup ignores
                    // the case of what was typed.
                    if (ConsoleCommands.Commands.ContainsKey(Read.ToUpper()))
                        ConsoleCommands.Commands[Read.ToUpper()]();
                    else
                        PrintLog("No such command {0}", Read);
                }
                else
                    Console.ReadLine();
            }
        }
        #endregion

        public static void WriteBanner()
        {
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.WriteLine("___________                 .___________               .__    .__                ");
            Console.WriteLine("\\_   _____/_________________|__\\_   ___ \\_____    ____ |  |__ |__| ____    ____  ");
            Console.WriteLine(" |    __)/ __ \\_  __ \\_  __ \\  /    \\  \\/\\__  \\ _/ ___\\|  |  \\|  |/    \\  / ___\\ ");
            // The second placeholder is the version with its dots removed; for example, version
            // 1.2.3 prints dev123.
            Console.WriteLine(" |     \\\\  ___/|  | \\/|  | \\/  \\     \\____/ __ \\\\  \\___|   Y  \\  |   |  \\/ /_/  > (v{0} dev{1})", HarmonyEnvironment.Version, HarmonyEnvironment.Version.Replace(".", String.Empty));
            // Indexing [0] requires the executing assembly to carry an AssemblyCopyrightAttribute;
            // with none the array is empty and this line throws.
            Console.WriteLine(" \\___  / \\___  >__|   |__|  |__|\\______  (____  /\\___  >___|  /__|___|  /\\___  /  ({0})", ((AssemblyCopyrightAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright);
            Console.WriteLine("     \\/      \\/                        \\/     \\/     \\/     \\/        \\//_____/  ");
            Console.ResetColor();
            Console.WriteLine();
        }
    }
}
