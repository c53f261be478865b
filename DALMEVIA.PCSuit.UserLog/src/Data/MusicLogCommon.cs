using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.UserLog.Data
{
    /// <summary>
    /// MusicLogStruct is nested here, but no field holds one; only args travels with this record.
    /// </summary>
    public class MusicLogCommon : UserLogBase
    {
        public String args;

        /// <summary>
        /// The fields fall into artist, album and list groups, each with its own buckets, min and
        /// max. Keep the groups in step when adding a bucket.
        /// </summary>
        public class MusicLogStruct
        {
            /// <summary>
            /// Every counter defaults to 0 until set, so an unset min cannot be told from a real
            /// minimum of 0.
            /// </summary>
            public int m_scnt;     //Song Count
            public int m_fcnt;     //Playlist Count
            public int m_rcnt;     //Radio Count
            public int m_lcnt;     //Lyric Count
            public int m_acnt;     //Artist Count
            public int m_bcnt;     //Album Count

            public int m_2ina;     //2 Songs in Artist
            public int m_5ina;     //5 Songs in Artist
            public int m_10ina;    //10 Songs in Artist
            public int m_20ina;    //20 Songs in Artist
            public int m_50ina;    //50 Songs in Artist
            public int m_nina;     //>50 Songs in Artist
            public int m_minina;   //Min Songs in Artist
            public int m_maxina;   //Max Songs 

            public int m_2inb;     //2 Songs in Album
            public int m_5inb;     //5 Songs in Album
            public int m_10inb;    //10 Songs in Album
            public int m_20inb;    //20 Songs in Album
            public int m_50inb;    //50 Songs in Album
            public int m_ninb;     //>50 Songs in Album
            public int m_mininb;   //Min Songs in Album
            public int m_maxinb;   //Max Songs 

            public int m_2inl;     //2 PLs in List
            public int m_5inl;     //5 PLs in List
            public int m_10inl;    //10 PLs in List
            public int m_20inl;    //20 PLs in List
            public int m_50inl;    //50 PLs in List
            public int m_ninl;     //>50 PLs in List
            public int m_mininl;   //Min PLs in List
            public int m_maxinl;   //Max PLs

            //no tags
            public int m_noti;     //Songs with no Title
            public int m_noar;     //Songs with no Artist
            public int m_noal;     //Songs with no Album
            public int m_nodu;     //Songs with no Duration   
            public int m_nopic;    //Songs with no Pics
            public int m_nolrc;    //Songs with no LRCs 
        }

        /// <summary>
        /// Stores args as given; null stays null.
        /// </summary>
        public MusicLogCommon(String args)
        {
            this.args = args;
        }

        public override string GetClassName()
        {
            return LogConstant.Data.MUSIC;
        }
    }
}
