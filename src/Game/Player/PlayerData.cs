/*
 * Holds a player's name and skin number and converts them to and from a single "Name|SkinID"
 * string.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

using DG.Tweening;

using Data;
using System.Text;

namespace Game.Player
{
    public class PlayerData
    {
        private const char seporator = '|';
        public string Name;
        public int SkinID;

        /// <summary>
        /// Null input, a missing second part or a non-numeric skin all fall back to the default
        /// name and skin 0.
        /// </summary>
        public PlayerData(string data)
        {
            try
            {
                var dataArray = data.Split(seporator);
                Name = dataArray[0];
                SkinID = Convert.ToInt32(dataArray[1]);
            }
            catch (Exception)
            {
                Name = "Beautiful name";
                SkinID = 0;
            }

        }

        /// <summary>
        /// Produces the format the constructor parses.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(Name);
            builder.Append(seporator);
            builder.Append(SkinID);

            return builder.ToString();
        }
    }
}
