using System;
using System.IO;
using System.Xml.Serialization;

namespace PatchPlus{
    /// <summary>
    /// Which patches InternalRefreshSearchData applies, read once from PatchPlusSettings.xml beside
    /// PatchPlus.dll; without that file every patch stays on.
    /// </summary>
    public class PatchPlusSettings{
        public bool addnewroads = true;
        public bool stoponrail = true;
        public bool buildingame = true;

        public static PatchPlusSettings PPSettings = Load();

        public static PatchPlusSettings Load(){
            string path = Path.Combine(Path.GetDirectoryName(typeof(PatchPlusSettings).Assembly.Location), "PatchPlusSettings.xml");
            if(!File.Exists(path)){
                CODebug.Log(LogLevel.Log, "No " + path + ", all patches on");
                return new PatchPlusSettings();
            }
            using (var stream = File.OpenRead(path)){
                return (PatchPlusSettings)new XmlSerializer(typeof(PatchPlusSettings)).Deserialize(stream);
            }
        }
    }
}
