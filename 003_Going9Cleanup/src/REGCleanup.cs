/*
 * Removes registry entries for the input method whose machine keyboard layout entry names the IME
 * file given by the caller. GetAsianImeKeyboardLayout scans the machine layout list once and
 * builds a list of IMEInfo records. REGCleanupProcess then hands that same list to three passes in
 * order: the user's Preload values, the machine layout subkeys, and the user's hot key subkeys. It
 * stops at the first pass that returns nonzero. Preload matching uses the layout ID text and hot
 * key matching uses its byte-reversed form, so each record stores both. The layout and hot key
 * passes print any exception and return 1.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Principal;

namespace Going9Cleanup
{
    class REGCleanup
    {
        /// <summary>
        /// One matched layout: ImeKL is the layout subkey name, ImeKLBackward holds its four bytes
        /// in reverse order for comparing against hot key Target IME values, and ImeKLFullPath is
        /// the subkey path under HKEY_LOCAL_MACHINE.
        /// </summary>
        private struct IMEInfo
        {
            public byte[] ImeKLBackward;
            public string ImeKL;
            public string ImeKLFullPath;
        }

        public REGCleanup()
        {
            
        }
        public int REGCleanupProcess()
        {
            List<IMEInfo> imeInfo;

            // An empty match list means there is nothing to clean, so this is reported and treated
            // as success.
            if (GetAsianImeKeyboardLayout("GOING9.IME", out imeInfo) == false)
            {
                Console.WriteLine("並未偵測到已安裝的輸入法");
                Console.WriteLine("");
                return 0;
            }

            int exitcode = REGCleanup_Preload(imeInfo);

            if(exitcode != 0)
            {
                return exitcode;
            }

            exitcode = REGCleanup_KeyboardLayout(imeInfo);

            if (exitcode != 0)
            {
                return exitcode;
            }

            exitcode = REGCleanup_HotKey(imeInfo);

            if (exitcode != 0)
            {
                return exitcode;
            }            

            return 0;
        }

        /// <summary>
        /// Deletes each matched layout subkey tree under HKEY_LOCAL_MACHINE; the first failure
        /// stops the loop and returns 1, leaving any later layouts in place.
        /// </summary>
        private int REGCleanup_KeyboardLayout(List<IMEInfo> imeInfo)
        {
           
            foreach(IMEInfo info in imeInfo)
            {
                Console.WriteLine("REG CleanUp KeyboardLayout: " + info.ImeKLFullPath);
                try
                {
                    Registry.LocalMachine.DeleteSubKeyTree(info.ImeKLFullPath);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);

                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Preload values hold layout IDs as their data, so the data is matched and the value is
        /// deleted by its name. GetValueNames returns an array, which lets values be deleted inside
        /// the loop. This pass always returns 0.
        /// </summary>
        private int REGCleanup_Preload(List<IMEInfo> imeInfo)
        {
            using (RegistryKey regKeyEnumKeyboardLayout = Registry.CurrentUser.OpenSubKey("Keyboard Layout\\Preload", true))
            {
                String[] skeys = regKeyEnumKeyboardLayout.GetValueNames();

                foreach (string subKeyEKL in skeys)
                {
                    //讀鍵值為對應的KB編碼.
                    string keyName = Convert.ToString(regKeyEnumKeyboardLayout.GetValue(subKeyEKL));

                    if (exist(imeInfo, keyName))
                    {
                        //刪除找到的Preload底下的值
                        regKeyEnumKeyboardLayout.DeleteValue(subKeyEKL);
                        Console.WriteLine("REG CleanUp Preload: Keyboard Layout\\Preload\\" + keyName);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Hot key subkeys are removed in two ways. Any subkey whose Target IME bytes match a found
        /// layout is queued by full path and deleted after the scan. Any subkey whose Key Modifiers
        /// and Virtual Key equal the two constants is deleted at once, whether or not its IME
        /// matches. A subkey matching both is first taken off the queue, because deleting an
        /// already deleted tree would throw.
        /// </summary>
        private int REGCleanup_HotKey(List<IMEInfo> imeInfo)
        {
            List<string> hotkeySubKeyForDelete = new List<string>();

            string KEY_MODIFIERS_VALUE = "06C00000";
            string VIRTUAL_KEY_VALUE = "30000000";

            try
            {
                using (RegistryKey regKeyFindHotKeySetting = Registry.CurrentUser.OpenSubKey(@"Control Panel\Input Method\Hot Keys", true))
                {
                    if (regKeyFindHotKeySetting != null)
                    {
                        //查詢 HKEY_CURRENT_USER\Control Panel\Input Method\Hot Keys內的子項目
                        foreach (string subKeyHotKeys in regKeyFindHotKeySetting.GetSubKeyNames())
                        {
                            // Only subkey names whose sixth character is '1' are examined, e.g.
                            // "00000104". A name shorter than six characters makes Substring
                            // throw, which the catch below turns into exit code 1.
                            if (subKeyHotKeys.Substring(5, 1).Equals("1"))
                            {
                                using (RegistryKey regKeyCheckValue = regKeyFindHotKeySetting.OpenSubKey(subKeyHotKeys, true))
                                {
                                    //查詢Hot key內的 Key Modifiers機碼, 值為06C00000的才刪除
                                    string keyModifiers = GetRegistryKeyBinaryValue(regKeyCheckValue, "Key Modifiers");

                                    bool target = false;

                                    // A missing Target IME value reads as null, which never
                                    // matches.
                                    if (exist(imeInfo, (byte[])regKeyCheckValue.GetValue("Target IME")))
                                    {
                                        target = true;

                                        hotkeySubKeyForDelete.Add(@"Control Panel\Input Method\Hot Keys\" + subKeyHotKeys);
                                    }

                                    if (keyModifiers.Trim().ToUpperInvariant().Equals(KEY_MODIFIERS_VALUE))
                                    {
                                        //查詢Hot key內的 Virtual Key機碼, 值為30000000的才刪除
                                        string virtualKey = GetRegistryKeyBinaryValue(regKeyCheckValue, "Virtual Key");

                                        if (virtualKey.Trim().ToUpperInvariant().Equals(VIRTUAL_KEY_VALUE))
                                        {
                                            Console.WriteLine("REG CleanUp HotKey: " + subKeyHotKeys);

                                            if (target)
                                            {
                                                hotkeySubKeyForDelete.Remove(@"Control Panel\Input Method\Hot Keys\" + subKeyHotKeys);
                                            }

                                            regKeyFindHotKeySetting.DeleteSubKeyTree(subKeyHotKeys);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after the enumerated key is closed; each queued path is relative to
                // HKEY_CURRENT_USER.
                foreach (string item in hotkeySubKeyForDelete)
                {
                    Console.WriteLine("REG CleanUp HotKey: " + item);
                    Registry.CurrentUser.DeleteSubKeyTree(item);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Compares the dash-separated hex text of both arrays, so bytes 56 34 12 E0 on either side
        /// become "56-34-12-E0". A null target never matches.
        /// </summary>
        private bool exist(List<IMEInfo> imeInfo, byte[] target)
        {
            foreach(IMEInfo info in imeInfo)
            {
                if (target != null && BitConverter.ToString(info.ImeKLBackward) == BitConverter.ToString(target))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Layout IDs are compared ordinally while ignoring case, so "e0123456" matches a record
        /// for "E0123456".
        /// </summary>
        private bool exist(List<IMEInfo> imeInfo, string target)
        {
            foreach (IMEInfo info in imeInfo)
            {
                if (string.Equals(info.ImeKL, target, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns a binary value into uppercase hex with two digits per byte, e.g. bytes 06 C0 00 00
        /// give "06C00000", the form the hot key constants use. GetValueKind throws if the value is
        /// missing, and a non-binary value fails the cast; either exception reaches the caller.
        /// </summary>
        private string GetRegistryKeyBinaryValue(RegistryKey RegKey, string KeyName)
        {
            RegKey.GetValueKind(KeyName);

            string tmp = "";

            try
            {
                Byte[] arrayValue;

                arrayValue = (byte[])RegKey.GetValue(KeyName);

                for (int i = 0; i < arrayValue.Length; i++)
                {
                    tmp = tmp + arrayValue[i].ToString("X2");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return tmp;
        }

        /// <summary>
        /// Returns true once any layout matches. If an exception stops the scan, it is printed, and
        /// the records found so far are still returned along with their flag.
        /// </summary>
        private bool GetAsianImeKeyboardLayout(string strImeName, out List<IMEInfo> result)
        {
            result = new List<IMEInfo>();
            bool bRetVal = false;

            try
            {
                using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey("System\\CurrentControlSet\\Control\\Keyboard Layouts"))
                {
                    foreach (string reglocation in regKey.GetSubKeyNames())
                    {
                        // Only layout IDs starting with "E" are checked; a subkey with no "Ime
                        // File" value does not match.
                        if (reglocation.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                        {
                            using (RegistryKey getKBlayout = regKey.OpenSubKey(reglocation))
                            {
                                // Both sides are upper-cased before comparing, so the IME file
                                // name match ignores letter case.
                                if (getKBlayout.GetValue("Ime File", "").ToString().ToUpperInvariant().Equals(strImeName.ToUpper()))
                                {
                                    IMEInfo info = new IMEInfo();

                                    info.ImeKL = reglocation;

                                    info.ImeKLBackward = HexTo4BytesArrayBackwardForTargetIME(reglocation);

                                    // Character code table ID -> KeyboardLayout ID
                                    info.ImeKLFullPath = "System\\CurrentControlSet\\Control\\Keyboard Layouts\\" + reglocation;

                                    result.Add(info);

                                    bRetVal = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return bRetVal;
        }

        /// <summary>
        /// Reads the eight-character hex layout ID two digits at a time from the end, e.g.
        /// "E0123456" gives bytes 56 34 12 E0. Shorter or non-hex strings throw.
        /// </summary>
        private byte[] HexTo4BytesArrayBackwardForTargetIME(string strHex)
        {
            byte[] byReturn = new byte[4];

            try
            {
                byte[] tmp = new byte[4];
                tmp[0] = Byte.Parse(strHex.Substring(6, 2), NumberStyles.HexNumber);
                tmp[1] = Byte.Parse(strHex.Substring(4, 2), NumberStyles.HexNumber);
                tmp[2] = Byte.Parse(strHex.Substring(2, 2), NumberStyles.HexNumber);
                tmp[3] = Byte.Parse(strHex.Substring(0, 2), NumberStyles.HexNumber);
                byReturn = tmp;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return byReturn;
        }
    }
}
