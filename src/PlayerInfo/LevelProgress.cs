/*
 * Keeps each level's best score and star count in memory along with the total stars, saved in
 * SavePrefs as a single string. Init parses the saved string, which is a list of "levelID|score"
 * rows joined with ';'. SetProgress records a score, keeps only the best one per level, adjusts
 * the star total, saves, and copies the level count and star total into PlayerStatistics. A row's
 * stars come from the level's score thresholds in Data.LevelInfoList. Init must run before
 * SetProgress, GetLevel or Save because it creates the dictionary.
 */
using System.Collections.Generic;
using System.Text;
using Default;
using UnityEngine;
using Dordevel;

namespace PlayerInfo
{
    public static class LevelProgress {
        public class LevelRow
        {
            const char stringSeporator = '|';
            
            public int LevelID;
            public int Score;
            public int Stars;

            public LevelRow(int levelID, int score)
            {
                this.LevelID = levelID;
                this.Score = score;
                RefreshStars();
            }

            /// <summary>
            /// Parses "levelID|score". Any parse error or missing part logs an error and leaves a
            /// zero row; for example, "7|abc" ends as level 0, score 0, stars 0.
            /// </summary>
            public LevelRow(string data)
            {
                try
                {
                    string[] d = data.Split(stringSeporator);
                    this.LevelID = System.Convert.ToInt32(d[0]);
                    this.Score = System.Convert.ToInt32(d[1]);
                    RefreshStars();
                }
                catch(System.Exception)
                {
                    Debug.LogError("Error in LevelRow(string)");
                    this.LevelID = 0;
                    this.Score = 0;
                    this.Stars = 0;
                }
            }

            public void RefreshScore(int score)
            {
                // Lower scores are ignored, so a row only improves. An equal score just recomputes
                // the same stars.
                if(Score > score) return;

                this.Score = score;

                RefreshStars();
            }

            /// <summary>
            /// Stars are one more than the index of the highest threshold the score reaches.
            /// With thresholds {100, 200, 300}, 250 gives 2, 300 gives 3 and 99 gives 0.
            /// </summary>
            void RefreshStars()
            {
                var levelInfo = Data.LevelInfoList.GetLevel(this.LevelID);

                for(int i = levelInfo.Scores.Length - 1; i >= 0; --i)
                {
                    if(levelInfo.Scores[i] <= Score)
                    {
                        Stars = i + 1;
                        return;
                    }
                }

                Stars = 0;
            }

            /// <summary>
            /// Writes the "levelID|score" form that the string constructor parses. Stars are not
            /// stored and are recomputed on load.
            /// </summary>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(this.LevelID);
                builder.Append(stringSeporator);
                builder.Append(this.Score);

                return builder.ToString();
            }
        }

        const char stringSeporator = ';';
        static Dictionary<int, LevelRow> levelRows;
        static int stars;
        public static int Stars
        {
            get
            {
                return stars;
            }
        }

        public static void Init()
        {
            levelRows = new Dictionary<int, LevelRow>();
            stars = 0;
            
            string data = SavePrefs.GetString("LevelProgress", string.Empty, true);
            string[] d = data.Split(stringSeporator);

            for(int i = 0; i < d.Length; ++i)
            {
                // Skips empty entries, such as the single one produced by splitting an empty
                // string when nothing has been saved yet.
                if(string.IsNullOrEmpty(d[i]))
                {
                    continue;
                }
                var newRow = new LevelRow(d[i]);
                if(!levelRows.ContainsKey(newRow.LevelID))
                {
                    levelRows.Add(newRow.LevelID, newRow);
                    stars += newRow.Stars;
                } 
                else
                {
                    // A level saved twice keeps the higher score, and the total rises by the star
                    // difference only when the later row scores higher. With thresholds {100, 200,
                    // 300}, the rows "3|150" and "3|250" give 1 star and then 1 more, for a total
                    // of 2.
                    if (levelRows[newRow.LevelID].Score < newRow.Score)
                    {
                        stars += (newRow.Stars - levelRows[newRow.LevelID].Stars);
                    }
                    levelRows[newRow.LevelID].RefreshScore(newRow.Score);
                        
                }
            }
        }

        public static void SetProgress(int levelID, int score)
        {
            if (!levelRows.ContainsKey(levelID))
            {
                var newLevel = new LevelRow(levelID, score);
                levelRows.Add(newLevel.LevelID, newLevel);
                stars += newLevel.Stars;
            }
            else
            {
                // The total changes by the row's star difference, which is zero when the new score
                // is not higher.
                var prevStars = levelRows[levelID].Stars;
                levelRows[levelID].RefreshScore(score);
                stars += (levelRows[levelID].Stars - prevStars);
            }

			Save();
			
			// LevelComplete counts every level that has a row, whatever its stars.
			PlayerStatistics.Set(PlayerStatistics.ParamType.LevelComplete, levelRows.Count);
			PlayerStatistics.Set(PlayerStatistics.ParamType.Stars, stars);
        }

        public static LevelRow GetLevel(int levelID)
        {
            // Returns null for a level with no recorded score.
            if(!levelRows.ContainsKey(levelID)) return null;

            return levelRows[levelID];
        }

        public static void Save()
        {
            SavePrefs.SetString("LevelProgress", ToString(), true);
            SavePrefs.Save();
        }
        
        static string ToString()
        {
            // Returns an empty string when there are no rows, so Init later reads back an empty
            // table.
            if(levelRows == null || levelRows.Count == 0) 
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            
            foreach(var item in levelRows)
            {
                builder.Append(item.Value.ToString());
                builder.Append(stringSeporator);
            }

            // Drops the separator left after the last row.
            builder.Remove(builder.Length - 1,1);

            return builder.ToString();
        }
    }
}
