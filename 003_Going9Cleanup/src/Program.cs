/*
 * Runs two cleanup passes in a fixed order and returns the first nonzero code as the process exit
 * code: first the folder cleanup, which runs only for major OS version 6, then the registry
 * cleanup of input method entries. A failed folder pass stops the run before any registry change
 * is made.
 */
using System;

namespace Going9Cleanup
{
    class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("");

            int exitcode = 0;

            exitcode = UACCleanUp();

            if(exitcode != 0)
            {
                return exitcode;
            }

            exitcode = REGCleanUp();

            if (exitcode != 0)
            {
                return exitcode;
            }

            return 0;
        }

        public static int UACCleanUp()
        {
            int sysVersion = Environment.OSVersion.Version.Major;

            // Only major version 6 runs the folder cleanup; any other version prints a notice and
            // counts as success, so the registry pass still runs.
            if(sysVersion >= 6 && sysVersion < 7)
            {
                Console.WriteLine("UAC CleanUp執行中...");
                Console.WriteLine("");

                UACCleanup cleanup = new UACCleanup();

                int exitcode = cleanup.UACCleanupProcess();

                Console.WriteLine("UAC CleanUp執行結束...");
                Console.WriteLine("");

                return exitcode;
            }
            else
            {
                Console.WriteLine("您的作業系統並未採用UAC架構");
                Console.WriteLine("");

                return 0;
            }
        }

        public static int REGCleanUp()
        {
            Console.WriteLine("REG CleanUp執行中...");
            Console.WriteLine("");

            REGCleanup regCleanup = new REGCleanup();
            int exitcode = regCleanup.REGCleanupProcess();

            Console.WriteLine("REG CleanUp執行結束...");
            Console.WriteLine("");

            return exitcode;
        }
    }
}
