namespace LocalModels.Bean
{
    /// <summary>
    /// A row of the level table: the level's name text id, music, star count and tile map.
    /// </summary>
    public class LevelConfig_Levels_levelTable : LocalBean
    {
        public int nameId;
        /// <summary> Music clip name under Pack/Music/. </summary>
        public string levelMusic;
        /// <summary> Stars (collectibles) the level holds; at most 5, the slots the views have. </summary>
        public int levelStar;
        /// <summary> Level file name that RevertMap builds the tile map from. </summary>
        public string tileMapName;
    }

    public class LevelConfig_Levels_levelTableBuilder : BeanBuilder
    {
        public LocalBean createBean()
        {
            return new LevelConfig_Levels_levelTable();
        }

        public string GetFilename()
        {
            return "Config/LevelConfig_Levels_levelTable";
        }
    }
}
