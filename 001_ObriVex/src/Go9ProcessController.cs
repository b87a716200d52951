/*
 * Finds running processes by main module name, or also by loaded module name, and ends them,
 * reporting success as a bool. Every query goes through haveProcess, which scans all processes and
 * returns ProcessDetail records. The check methods test whether those lists have entries, and the
 * cleanup methods pass the lists to KillProcess. "goimeserverchasew4.exe" is matched by main
 * module only, while "going9.ime" is also matched against each process's loaded modules. No state
 * is kept between calls, and each call takes a fresh snapshot of the process list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ObriVex
{
    /// <summary>
    /// Holds one matched process: its id as a decimal string, its main window title, and its main
    /// module name in lower case as haveProcess records it.
    /// </summary>
    internal struct ProcessDetail
    {
        public string PID;
        public string TitleName;
        public string FilesName;
        public ProcessDetail(string pid, string title, string file)
        {
            PID = pid;
            TitleName = title;
            FilesName = file;            
        }
    }

    internal class Go9ProcessController
    {
        public bool KillProcess(List<ProcessDetail> proDetailList)
        {
            // Starts true and is overwritten only while it is still true, so the first failure
            // sticks while the loop still tries every later entry. For results true, false, true
            // the method returns false, and an empty list returns true.
            bool finalResult = true;
            bool tempResult;

            foreach (ProcessDetail detail in proDetailList)
            {
                // The stored string id is parsed back to an int, and the single-process overload
                // does the lookup and ending.
                tempResult = KillProcess(Convert.ToInt32(detail.PID));
                if (finalResult == true)
                {
                    finalResult = tempResult;
                }                
            }

            return finalResult;
        }

        /// <summary>
        /// 要殺戮一個程序
        /// </summary>
        /// <param name="pid">互動系統Program Id</param>
        /// <returns></returns>
        public bool KillProcess(int pid)
        {
            try
            {
                Process proc = Process.GetProcessById(pid);
                if (proc == null)
                {
                    return false;
                }

                // The process is first asked to close through its main window. If it has no main
                // window or the message can't be sent, it is killed at once. If the message is
                // sent, it gets up to 5000 ms to exit before being killed.
                if (proc.CloseMainWindow() == false)
                {
                    //按照exe主視窗关闭(shutdown)的正常方式來結束程序
                    proc.Kill();
                }
                else if (proc.WaitForExit(5000) == false)//Waits for the associated process to exit.
                {
                    //假如程序不能正常exit
                    proc.Kill();
                }
            }
            catch (Exception)
            {
                // Any exception, such as an id with no running process, is reported as false
                // rather than thrown to the caller.
                return false;
            }


            return true;
        }

        /// <summary>
        /// 伺服器端/客戶端(input tip)程序是否還在工作
        /// </summary>
        /// <returns>true程序還在運作中, false沒有正在運作中程序</returns>
        public bool haveGoingRunning()
        {
            // The client check runs first and short-circuits, so the server scan happens only when
            // no client match is found.
            if (haveGoingClientRunning() || haveGoingServerRunning())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 客戶端(input tip)程序是否還在工作
        /// </summary>
        /// <returns>true程序還在運作中, false沒有正在運作中程序</returns>
        public bool haveGoingClientRunning()
        {
            List<ProcessDetail> list;


            // Passing true also matches processes that merely load this module, not only ones
            // whose main module has this name.
            list = haveProcess("going9.ime", true);
            if (list.Count > 0)
            {
                return true;
            }

            return false;
        }

        public bool haveGoingServerRunning()
        {
            List<ProcessDetail> list;

            list = haveProcess("goimeserverchasew4.exe", false);
            if (list.Count > 0)
            {
                return true;
            }

            return false;
        }

        public bool haveGoingClientRunning(string targetProcessFileName)
        {
            List<ProcessDetail> list;
            list = haveProcess("going9.ime", true);

            foreach (ProcessDetail proc in list)
            {
                // This is a case-insensitive substring match against the lowercased main module
                // name, so an empty target matches every entry.
                if (proc.FilesName.ToLower().IndexOf(targetProcessFileName.ToLower()) > -1)
                {
                    return true;
                }
            }

            return false;
        }

        public List<ProcessDetail> getGoingServerRunningList()
        {
           return haveProcess("goimeserverchasew4.exe", false);
        }

        public List<ProcessDetail> getGoingClientRunningList()
        {
            return haveProcess("going9.ime", true);
        }

        /// <summary>
        /// 系統中是否有正在運轉的指定程序
        /// </summary>
        /// <param name="name">程序名稱</param>
        /// <param name="checkLoadModule">是否要檢查load_module裏的東西</param>
        /// <returns>符合的程序清單, 如果沒有則返回空清單</returns>
        private List<ProcessDetail> haveProcess(string name, bool checkLoadModule)
        {
            // An empty name yields an empty list, which lets cleanupProcess skip one side of the
            // cleanup.
            if (String.IsNullOrEmpty(name))
            {
                return new List<ProcessDetail>();
            }


            List<ProcessDetail> result = new List<ProcessDetail>();

            bool isTarget;
            string fileName;
            // Each Process object is disposed by the using once it has been examined. The result
            // keeps only the id, title and name read from it.
            foreach (Process proc in Process.GetProcesses())
            using (proc)
            {
                isTarget = false;
                fileName = "";
                //NT thought advisor processes which images' name is "未知" have no privilege to be queried .
                try
                {
                    // A process whose main module can't be read is skipped entirely, even when
                    // loaded-module scanning is requested.
                    fileName = proc.MainModule.ModuleName.ToLower();
                }
                catch
                {
                    continue;
                }

                if (fileName == name.ToLower())
                {
                    isTarget = true;
                }
                else if(checkLoadModule)
                {
                    //也func最後回傳true,
                    //假如指定的目標是一個loaded module,在本項目的情況下, 指going.tlb loaded 到going.exe的情況.

                    try
                    {
                        // Scanning stops at the first module whose name matches
                        // case-insensitively. If the module list can't be read, the process stays
                        // unmatched.
                        foreach (ProcessModule iterModule in proc.Modules)
                        {
                            if (iterModule.ModuleName.ToLower() == name.ToLower())
                            {
                                isTarget = true;
                                break;
                            }
                        }
                    }
                    catch
                    {
                        //有些程序會發生rights的問題, 
                        //所以假如無法得到Modules list, 利用catch跳過
                    }
                }

                if (isTarget)
                {
                    // fileName is the main module name even when the match came from a loaded
                    // module.
                    result.Add(new ProcessDetail(proc.Id.ToString(), proc.MainWindowTitle, fileName));                                        
                }
            }

            return result;
        }

        /// <summary>
        /// 清有正在運轉的going輸入法前後端系統的程序.
        /// </summary>        
        public bool cleanupGoingProcess()
        {
            return cleanupProcess("goimeserverchasew4.exe", "going9.ime");
        }

        /// <summary>
        /// 清有正在運轉的going輸入法伺服器端系統的程序.
        /// </summary>        
        public bool cleanupGoingServerProcess()
        {
            return cleanupProcess("goimeserverchasew4.exe", "");
        }

        /// <summary>
        /// 清有正在運轉的going輸入法客戶端系統的程序.
        /// </summary>        
        public bool cleanupGoingClientProcess()
        {
            return cleanupProcess("", "going9.ime");
        }

        /// <summary>
        /// 殺戮有正在運轉的給指定類型程序的程序
        ///     伺服器端程序 And 載入客戶端模組的程序
        /// </summary>
        /// <returns></returns>
        private bool cleanupProcess(string targetServer, string targetClient)
        {
            List<ProcessDetail> clientProcList;
            List<ProcessDetail> serverProcList;
            
            // Both lists are collected before anything is killed, and client processes are ended
            // first. If any client can't be ended, false is returned and the server processes are
            // left running.
            clientProcList = haveProcess(targetClient, true);
            serverProcList = haveProcess(targetServer, false);

            if (KillProcess(clientProcList) == false)
            {
                return false;
            }

            if (KillProcess(serverProcList) == false)
            {
                return false;
            }

            return true;
        }
    }
}
