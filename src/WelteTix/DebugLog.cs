/*
 * Gives per-category logging switches that persist in PlayerPrefs under keys such as
 * "DebugLog_General". The flag array is built lazily on the first GetEnabled or SetEnabled call.
 * Saved values are read only in debug builds; otherwise every category starts off. Info and
 * Warning log only enabled categories, while Error always logs.
 */
using UnityEngine;

namespace WelteTix
{
    public static class DebugLog
    {
        static bool[] enabledTypes = null;

        static void Init()
        {
            enabledTypes = new bool[(int)DebugType.Num];

            // Outside debug builds the array stays all false, but SetEnabled can still turn a
            // category on and save it.
            if(GameModule.DebugBuild)
            {
                for ( int i = 0; i < (int)DebugType.Num; ++i )
                {
                    DebugType current = (DebugType)i;
                    // A missing key reads as 0, so categories default to off.
                    enabledTypes[i] = PlayerPrefs.GetInt( GetPlayerPrefString( current ), 0 ) == 0 ? false : true;   // defaults to false
                }
            }
        }

        static string GetPlayerPrefString( DebugType type )
        {
            return string.Format( "DebugLog_{0}", type.ToString() );
        }

        public static bool GetEnabled( DebugType type )
        {
            if( enabledTypes == null )
            {
                Init();
            }

   			return enabledTypes[(int)type];
        }

        public static void SetEnabled( DebugType type, bool enabled )
        {
            if( enabledTypes == null )
            {
                Init();
            }

            PlayerPrefs.SetInt( GetPlayerPrefString( type ), enabled ? 1 : 0 );
            // Saved at once so the choice survives a restart.
            PlayerPrefs.Save();
            enabledTypes[(int)type] = enabled;
        }

        public static void Info( string message, DebugType type=DebugType.General )
        {
            if( GetEnabled( type ) )
            {
                message = string.Format("{0}: {1}", type.ToString() , message);
                Debug.Log(message);
            }
        }

        public static void Warning( string message, DebugType type=DebugType.General )
        {
            if (GetEnabled(type))
            {
                message = string.Format("{0}: {1}", type.ToString(), message);
                Debug.LogWarning(message);
            }
        }

        public static void Error( string message, DebugType type=DebugType.General )
        {
            // Error has no enabled check, so errors always reach the console with their category
            // prefix.
            message = string.Format("{0}: {1}", type.ToString(), message);
            Debug.LogError(message);
        }
    }
}
