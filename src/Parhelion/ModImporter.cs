/*
 * Loads template mods. A coroutine scans each folder under the streaming assets Mods folder,
 * deserializes its ModInfo.xml into an SModInfo, and wraps that with the folder path in a ModInfo.
 * Once every file is read, it links each mod's named dependencies to the loaded ModInfo objects
 * and collects the mods whose info says to load. ModImporter is a singleton created on first use.
 * EnabledModInfo returns the live list that LoadMods clears and refills, so it is complete only
 * after the coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Parhelion.Logger;
using Parhelion.Serialize.XML;

namespace Parhelion.Scripting.Menu
{
    public class ModVersion
    {
        public int mMajor;
        public int mMinor;
    }

    // A template mod as the menu sees it
    public class ModInfo
    {
        /// <summary>
        /// The deserialized struct is kept whole, and LoadMods reads its dependencies and load flag
        /// from it.
        /// </summary>
        public SModInfo mModInfo;
        public string mName;
        public ModVersion mVersion = new ModVersion();
        public string mPath;
        public string mLuaFolder;
        public string mLuaMenuEntryFile;
        /// <summary>
        /// Filled by LoadMods, not by the constructor.
        /// </summary>
        public List<ModInfo> mDependencies = new List<ModInfo>();

        public ModInfo(SModInfo sInfo, string szPath)
        {
            mModInfo = sInfo;
            mName = sInfo.name;
            mVersion.mMajor = sInfo.version.major;
            mVersion.mMinor = sInfo.version.minor;
            mPath = szPath;
            mLuaFolder = sInfo.luaFolder;
            mLuaMenuEntryFile = sInfo.luaMenuEntryFile;
        }
    }

    // Reads the info file of each mod folder that has one
    public class ModImporter
    {
        private static ModImporter ms_sInstance;

        private string m_szModsFolder = "Mods";
        private string m_szInfoFile = "ModInfo.xml";
        private List<ModInfo> m_lModInfo = new List<ModInfo>();
        private List<ModInfo> m_lEnabledModInfo = new List<ModInfo>();

        public static ModImporter Instance
        {
            get
            {
                if (ms_sInstance == null)
                {
                    ms_sInstance = new ModImporter();
                }
                return ms_sInstance;
            }
        }

        public List<ModInfo> EnabledModInfo { get { return m_lEnabledModInfo; } }

        public IEnumerator LoadMods()
        {
            // Clearing both lists lets LoadMods run again without duplicates. Every run builds new
            // ModInfo objects.
            m_lModInfo.Clear();
            m_lEnabledModInfo.Clear();

            // The Mods folder must exist, since GetDirectories throws otherwise.
            string[] aszFolders = Directory.GetDirectories(Path.Combine(Application.streamingAssetsPath, m_szModsFolder));
            // Folders are read in sorted path order, and that order carries into both lists.
            System.Array.Sort(aszFolders);
            XmlSerializer oSerializer = new XmlSerializer(typeof(SModInfo));
            foreach (string szFolder in aszFolders)
            {
                string szInfoFile = Path.Combine(szFolder, m_szInfoFile);
                if (File.Exists(szInfoFile))
                {
                    using (FileStream oStream = File.OpenRead(szInfoFile))
                    {
                        m_lModInfo.Add(new ModInfo((SModInfo)oSerializer.Deserialize(oStream), szFolder));
                    }
                    Log.Instance.Write(Log.ELogLevel.Debug, "Mod info read: {0}", szInfoFile);
                    // Yields once per info file read, so as a coroutine it spreads the work over
                    // frames. Folders without an info file cost no yield.
                    yield return null;
                }
            }

            foreach (ModInfo oMod in m_lModInfo)
            {
                // A file with no dependencies element deserializes to null, which is treated as an
                // empty list.
                foreach (string szDependency in oMod.mModInfo.dependencies ?? new string[0])
                {
                    // Dependencies are matched by the name inside the info file, not by folder
                    // name. If two mods share a name, the first in folder order is used.
                    ModInfo oDependency = m_lModInfo.Find(oOther => oOther.mName == szDependency);
                    // A missing dependency is only logged. The mod is still linked to the
                    // dependencies it has, and it is still enabled if its load flag is set.
                    if (oDependency == null)
                    {
                        Log.Instance.Write(Log.ELogLevel.Error, "Mod {0}: dependency {1} not found", oMod.mName, szDependency);
                    }
                    else
                    {
                        oMod.mDependencies.Add(oDependency);
                    }
                }
                // Whether a mod is enabled depends on its load flag alone, not on its dependencies
                // being found.
                if (oMod.mModInfo.load)
                {
                    m_lEnabledModInfo.Add(oMod);
                }
            }
        }
    }
}
