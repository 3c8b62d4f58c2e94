/*
 * Keeps every session created through the manager in a list so their runtime folders can later be
 * deleted together, if a registry setting allows it. CreateSession builds and registers a session
 * for a job, and DeleteRuntimeFolder reads a flag under HKEY_LOCAL_MACHINE and, unless the flag is
 * zero, asks each stored session to delete its folder. Reading the flag may also write it back,
 * storing it as an integer.
 */
using System;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    public class SessionManager
    {
        /// <summary>
        /// Sessions are only added here, never removed, so DeleteRuntimeFolder reaches every
        /// session created during the manager's lifetime.
        /// </summary>
        private System.Collections.ArrayList m_ArrayListSessions = null;

        public SessionManager()
        {
            m_ArrayListSessions = new System.Collections.ArrayList();
        }

        public Session CreateSession(ref Job job)
        {
            Session session = new Session();
            session.CreateSession(ref job);
            // The session is added only after its own CreateSession call returns, so if that call
            // throws, the session is not kept.
            m_ArrayListSessions.Add(session);
            return session;
        }

        public void DeleteRuntimeFolder()
        {
            int iDeleteRuntimeFolderFlag = GetDeleteRuntimeFolderFlag();

            // Any nonzero value lets deletion go ahead, including the default 1 returned when the
            // key is missing or reading fails.
            if (iDeleteRuntimeFolderFlag == 0)
                return;
            for (int idx = 0; idx < m_ArrayListSessions.Count; idx++)
            {
                Session session = (Session)m_ArrayListSessions[idx];
                if (session != null)
                    session.DeleteRuntimeFolder();
            }
        }

        private int GetDeleteRuntimeFolderFlag()
        {
            int nCurrentDefaultValue = 1;
            string strSubKey = @"SOFTWARE\Siemens\TeflAgent\Settings";
            string strValueName = "DeleteRuntimeFolder";
            Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey regKeyTeflAgentSettings = null;

            try
            {
                // The key is opened writable because the value may be rewritten below; a missing
                // key returns the default 1 without creating the key.
                regKeyTeflAgentSettings = localMachine.OpenSubKey(strSubKey, true);
                if (regKeyTeflAgentSettings == null)
                    return nCurrentDefaultValue;
                object regObject = regKeyTeflAgentSettings.GetValue(strValueName, "Not valid");
                // The sentinel default marks a missing value, which is then created as 1 and
                // reported through a trace.
                if (regObject.Equals("Not valid"))
                {
                    regKeyTeflAgentSettings.SetValue(strValueName, Convert.ToInt32(nCurrentDefaultValue));
                    string strResText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKey");
                    string strResText2 = System.String.Format(strResText, strValueName, nCurrentDefaultValue);
                    TeflAgentFrame.Trace(1, 1, strResText2, "SessionManager::GetDeleteRuntimeFolderFlag", "", "");
                }
                else if (regObject is string)
                {
                    // A string such as "0" becomes 0 and is stored back as an integer; a
                    // non-numeric string throws FormatException before the write, so the result
                    // stays 1.
                    nCurrentDefaultValue = Convert.ToInt32((string)regObject);
                    regKeyTeflAgentSettings.SetValue("DeleteRuntimeFolder", nCurrentDefaultValue);
                }
                else
                {
                    // Other value types, such as a DWORD, are converted directly without
                    // rewriting.
                    nCurrentDefaultValue = Convert.ToInt32(regObject);
                }
            }
            catch (FormatException fe)
            {
                string strResText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string strResText2 = String.Format(strResText, fe.GetType().Name);
                TeflAgentFrame.Trace(1, 1, strResText2, "SessionManager::GetDeleteRuntimeFolderFlag", "", "");
            }
            catch (OverflowException oe)
            {
                string strResText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string strResText2 = String.Format(strResText, oe.GetType().Name);
                TeflAgentFrame.Trace(1, 1, strResText2, "SessionManager::GetDeleteRuntimeFolderFlag", "", "");
            }
            catch (Exception e)
            {
                string strResText = String.Format("{0}: {1}", e.GetType().Name, e.Message);
                TeflAgentFrame.Trace(1, 1, strResText, "SessionManager::GetDeleteRuntimeFolderFlag", "", "");
            }
            finally
            {
                if (regKeyTeflAgentSettings != null)
                {
                    regKeyTeflAgentSettings.Close();
                }
            }
            // After any caught exception this returns whatever was assigned before the failure,
            // which in most paths is still 1.
            return nCurrentDefaultValue;
        }
    }
}
