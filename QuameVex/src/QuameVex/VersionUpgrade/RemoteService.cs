/*
 * Singleton that supplies the print server base URL. It reads PrintServer/PrintURL from
 * ServerConfig.ini in the current directory when PublicInterface reports the file exists, and
 * otherwise returns a built-in default address.
 */
using System;

namespace QuameVex.VersionUpgrade
{
    public class RemoteService
                {
        static RemoteService single = null;
                        private RemoteService() { }

                        public static RemoteService Instance
                            {
                                get
                                    {
                    if (single == null)
                                        single = new RemoteService();
                    return single;
                                    }
                            }


        public string GetApiRemoteURL()
        {
            if (!PublicInterface.IsFileExist("ServerConfig.ini"))
                return "http://print-server.example";
            string path = Environment.CurrentDirectory + "\\ServerConfig.ini";
            return PublicInterface.IniReadValue(path, "PrintServer", "PrintURL");
                }
            }
}
