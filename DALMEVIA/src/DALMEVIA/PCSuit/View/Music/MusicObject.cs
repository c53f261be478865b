/*****************
 * 
 * 音乐数据缓存类
 * 
 *****************/

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Portal;

namespace DALMEVIA.PCSuit.View.Music
{
    //返回手机客户端的debug信息
    public class GuidObject
    {
        public String guid;
        public String version;
    }

    //返回门户列表
    public class PortalObject
    {
        public List<PortalCategory> list;
    }


    //返回手机客户端的音乐数据
    public class MusicObject
    {
        public ListItem curlist;
        public List<ListItem> lists;
        /// <summary>
        /// Songs and ringtones share the Song shape but are kept in separate lists.
        /// </summary>
        public List<Song> songs;
        public List<Song> ringtones;
        public SDCardInfoObject sdcard;
        public Boolean complete;
    }

    public class SDCardInfoObject
    {
        public long havesdcard;
        public long total;
        public long available;
        public String availablesize;
    }

    public class ListItem
    {

        public int type;//类型，0-我喜欢(不可删除)，1-播放列表，2-分类播放列表
        public String id;//歌曲列表id
        public String name;//歌曲列表名称 
        public int songcnt;
        public List<String> songids;

        /// <summary>
        /// Two items are equal when their id strings match by value, whatever their type, name or
        /// song ids; two items with null ids also compare equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (object.ReferenceEquals(obj, null)) return false;
            return obj is ListItem && (obj as ListItem).id == this.id;
        }

        /// <summary>
        /// Parses id as a decimal integer, so it throws when id is null or not numeric, e.g. "12"
        /// hashes to 12 while "a1" throws; this only matters where items are hashed, as for a
        /// dictionary key or HashSet.
        /// </summary>
        public override int GetHashCode()
        {
            return int.Parse(this.id);
        }

    }


    public class Song
    {

        public String id;//歌曲id
        public String star;//歌曲星级，1-5，扩展用，目前都是4星
        public String title;//歌曲名称
        public String duration;//歌曲时长
        public String artist;//歌曲作者
        public String album;//歌曲专辑
        public String filename;//歌曲文件名
        public String lyric;//歌词，为歌词的base64编码
        public String arpic;//作者图片
        public String alpic;//专辑图片

        /// <summary>
        /// Leaves every field null; callers fill the fields afterwards.
        /// </summary>
        public Song()
        {
            this.id = null;
            this.star = null;
            this.title = null;
            this.duration = null;
            this.artist = null;
            this.album = null;
            this.filename = null;
            this.lyric = null;
            this.arpic = null;
            this.alpic = null;
        }

        public Song(String id, String star, String title, String duration, String artist, String album, String filename, String lyric, String arpic, String alpic)
        {
            this.id = id;
            this.star = star;
            this.title = title;
            this.duration = duration;
            this.artist = artist;
            this.album = album;
            this.filename = filename;
            this.lyric = lyric;
            this.arpic = arpic;
            this.alpic = alpic;
        }


        /// <summary>
        /// Equality rests on id alone, so SongCache treats a song with a known id as already cached
        /// even if its title or file differ.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (object.ReferenceEquals(obj, null)) return false;
            return obj is Song && (obj as Song).id == this.id;
        }

        /// <summary>
        /// Same rule as ListItem: id must parse as an int, e.g. "007" hashes to 7, the same as "7",
        /// though the two songs are not Equal.
        /// </summary>
        public override int GetHashCode()
        {
            return int.Parse(this.id);
        }
    }


}
