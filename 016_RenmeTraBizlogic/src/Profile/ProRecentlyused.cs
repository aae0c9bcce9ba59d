/*
 * Keeps the most recently used ribbon buttons as a JSON list in Recentlyused.ini under the startup
 * path. InsertUsedHistory reads the list, removes an earlier entry with the same name, appends the
 * new button and keeps at most six before writing the whole list back; ShowUsedHistory only reads
 * and deserializes it.
 */
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.@global;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace RenmeTra.Bizlogic.Profile
{
    /// <summary>
    /// 常用按扭json存失操作
    /// </summary>
    public class ProRecentlyused
    {
        public List<RibbonButtonModel> ShowUsedHistory()
        {
            string RecentlyusedPath = Environments.StartupPath + "Recentlyused.ini";
            if (!File.Exists(RecentlyusedPath))
            {
                // With no file there is no list, and the caller gets null.
                return null;
            }
            var resultStream = File.ReadAllText(RecentlyusedPath);
            return JsonConvert.DeserializeObject<List<RibbonButtonModel>>(resultStream);
        }

        public void InsertUsedHistory(string imagepath, string Name,string fileName,string arguments)
        {

            string RecentlyusedPath = Environments.StartupPath + "Recentlyused.ini";
            if (!File.Exists(RecentlyusedPath))
            {
                // The new file is empty, and the null result from deserializing it is handled
                // below.
                File.Create(RecentlyusedPath).Dispose();
            }
            var resultStream = File.ReadAllText(RecentlyusedPath);

            List<RibbonButtonModel> result = JsonConvert.DeserializeObject<List<RibbonButtonModel>>(resultStream);
            if (result != null)
            {
                foreach (RibbonButtonModel model in result)
                {
                    // Entries are matched by RibbonName only; the first match is removed, and
                    // break ends the loop before the changed list is enumerated again.
                    if (Name == model.RibbonName)
                    {
                        result.Remove(model);
                         break;
                    }
                }
            }
            else
            {
                result = new List<RibbonButtonModel>();
            }
            RibbonButtonModel ribbonweb = new RibbonButtonModel();
            ribbonweb.RibbonName = Name;
            ribbonweb.RibbonImagePath = imagepath;
            ribbonweb.FileName = fileName;
            ribbonweb.Arguments = arguments;
            // The newest button goes to the end of the list.
            result.Add(ribbonweb);
            // For example, 6 entries plus a new name make 7, and the oldest entry at index 0 is
            // removed to get back to 6.
            if (result.Count > 6)
            {
                result.RemoveAt(0);
            }
            var jData = JsonConvert.SerializeObject(result);
            File.WriteAllText(RecentlyusedPath, jData);
        }
    }
}
