using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace LocalModels
{
    /// <summary>
    /// One row of a config table. A table is a text asset under Resources holding a JSON array of
    /// row objects; each row fills a fresh bean made by the table's BeanBuilder.
    /// </summary>
    public abstract class LocalBean
    {
        public int id;

        /// <summary>
        /// The JSON text of each row of the table at path, or null when there is no such asset.
        /// </summary>
        public static List<string> ReadRows(string path)
        {
            TextAsset asset = ResourcesManager.Load<TextAsset>(path);
            if (asset == null)
            {
                return null;
            }
            JsonData table = JsonMapper.ToObject(asset.text);
            List<string> rows = new List<string>();
            for (int i = 0; i < table.Count; i++)
            {
                rows.Add(table[i].ToJson());
            }
            return rows;
        }

        /// <summary>
        /// Reads the builder's table into beans keyed by id; a missing table gives an empty one.
        /// </summary>
        public static Dictionary<int, T> Load<T>(BeanBuilder builder) where T : LocalBean
        {
            Dictionary<int, T> beans = new Dictionary<int, T>();
            List<string> rows = ReadRows(builder.GetFilename());
            if (rows == null)
            {
                return beans;
            }
            foreach (string row in rows)
            {
                LocalBean bean = builder.createBean();
                JsonUtility.FromJsonOverwrite(row, bean);
                beans[bean.id] = (T)bean;
            }
            return beans;
        }
    }
}
