/*
 * Reads the game channel once, in the static constructor, from the AutoBuild/GameChannel config
 * entry with "iOS" as the default; a name not in GameChannel makes type initialization throw.
 */
using UnityEngine;

namespace PELTARO
{
    public class GameChannelManager : SingletonClass<GameChannelManager>
    {
        static GameChannelManager()
        {
            currentChannel = (GameChannel) System.Enum.Parse(typeof (GameChannel), PELTAROCommonConfigDatabaseRuntime.GetString("AutoBuild", "GameChannel", "iOS"));
        }

        public static GameChannel currentChannel;
        public static GameChannel GetChannel()
        {
            return currentChannel;
        }
    }
}
