/*
 * Models Android API levels as an enum whose aliases share values with the numbered members, and
 * converts a version string to one of those levels.
 */
namespace CoreUtils.Consts
{
    public class AndroidOS
    {
        public enum APILevel
        {
            /// <summary>
            /// Invalid and Loading are sentinels rather than real levels; since many names share
            /// one value, Enum.ToString on such a value may yield any of its names.
            /// </summary>
            Invalid = -1
            , Loading = 0
            , Three = 3
            , Four = 4
            , Five = 5
            , Six = 6
            , Seven = 7
            , Eight = 8
            , Night = 9
            , Ten = 10
            , Eleven = 11
            // The same levels under the release names the main program uses.
            , ANDROID_1_5 = Three
            , APILEVEL_ANDROID_1_5 = Three
            , ANDROID_1_6 = Four
            , Eclair = Five
            , MOTO_ANDROID_2_0_1 = Six
            , EclairMr1 = Seven
            , Froyo = Eight
            , FROYO = Eight
            , GIngerbread = Night
            , GIngerbreadMr1 = Ten
            , Honeycomb = Eleven
            , IceCreamSandwich = 14
            , Android_14 = IceCreamSandwich
            // The contact adapters' names (added by mainContacts): Unknown is the level before the
            // phone reports one.
            , Unknown = Loading
            , Level3 = Three
            , CUPCAKE = Three
            , Level4 = Four
            , DONUT = Four
        }
        /// <summary>
        /// Only the exact strings "3" through "11" map to their own level; anything else, such as
        /// null, "14" or " 8", falls to the default Five, so this never returns Invalid, Loading or
        /// IceCreamSandwich.
        /// </summary>
        public static APILevel OSVersiontoAPILevel(string version)
        {
            switch (version)
            {
                case "3":
                    return APILevel.Three;
                case "4":
                    return APILevel.Four;
                case "5":
                    return APILevel.Five;
                case "6":
                    return APILevel.Six;
                case "7":
                    return APILevel.Seven;
                case "8":
                    return APILevel.Eight;
                case "9":
                    return APILevel.Night;
                case "10":
                    return APILevel.Ten;
                case "11":
                    return APILevel.Eleven;
                default:
                    return APILevel.Five;
            }
        }
    }
}
