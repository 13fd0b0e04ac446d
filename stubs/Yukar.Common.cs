// Stand-in for the RPG Developer Bakin editor: the plugin base, the catalog and the
// catalog's items, with only the members that the plugin, the example host and the tests call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Yukar.Common.Rom;

namespace Yukar.Common.Plugin
{
    public abstract class PluginDef
    {
        public enum PluginType { LOCALIZE }

        public abstract PluginType GetPluginType();
        public abstract string GetName();
        public abstract string GetDescription();
        public abstract DialogResult ShowDialog(IWin32Window parent);
        public abstract Image GetIcon();
    }
}

namespace Yukar.Common
{
    public class Catalog
    {
        public enum OVERWRITE_RULES { all }

        // 挿入順に保持する (GameSettings は 1 つ)
        readonly List<RomItem> items = new List<RomItem> { new GameSettings() };

        public IEnumerable<RomItem> getFilteredItemList<T>() where T : RomItem => items.Where(x => x is T);
        public GameSettings getGameSettings() => items.OfType<GameSettings>().First();
        public RomItem getItemFromGuid(Guid guid) => items.Find(x => x.guId == guid);
        public void addItem(RomItem item) => items.Add(item);
        public void deleteItem(RomItem item) => items.Remove(item);

        public void save(List<RomItem> list, Stream stream) => new BinaryFormatter().Serialize(stream, list);

        // OVERWRITE_RULES.all: 同じ guId の項目を読み込んだ項目で置き換える (削除済みなら追加し直す)
        public void load(Stream stream, OVERWRITE_RULES rule)
        {
            foreach (var item in (List<RomItem>)new BinaryFormatter().Deserialize(stream))
            {
                var index = items.FindIndex(x => x.guId == item.guId);
                if (index < 0)
                    items.Add(item);
                else
                    items[index] = item;
            }
        }
    }
}

namespace Yukar.Common.Rom
{
    [Serializable]
    public class RomItem
    {
        public Guid guId = Guid.NewGuid();
        public string Name;
    }

    [Serializable]
    public class Event : RomItem
    {
        public Guid templateType;
    }

    [Serializable]
    public class Script : RomItem
    {
    }

    [Serializable]
    public class GameSettings : RomItem
    {
        public List<Guid> commonEvents = new List<Guid>();

        public void initCommonEventListInfo(Catalog catalog) => commonEvents.RemoveAll(guid => catalog.getItemFromGuid(guid) == null);
    }
}
