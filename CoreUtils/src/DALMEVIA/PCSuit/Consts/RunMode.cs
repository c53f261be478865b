namespace DALMEVIA.PCSuit.Consts
{
    /// <summary>
    /// JSON 命令类型表
    /// </summary>
    public enum JOCMD
    {
        /// <summary>系统级</summary>
        JO_SYS_MIN = 50,

        /// <summary>获取插入过程中的进度 = 51</summary>
        JO_SYS_PROGRESS = 51,

        /// <summary>系统级</summary>
        JO_SYS_MAX = 99,

        /// <summary>音乐级1XX</summary>
        JO_MUSIC_MIN = 100,

        /// <summary>初始化列表 = 101</summary>
        JO_MUSIC_INIT_LIST = 101,
        /// <summary>显示列表 = 102</summary>
        JO_MUSIC_SHOW_LIST,

        /// <summary>插入列表 = 111</summary>
        JO_MUSIC_INSERT_LIST = 111,
        /// <summary>删除列表 = 112</summary>
        JO_MUSIC_DELETE_LIST,
        /// <summary>更新列表 = 113</summary>
        JO_MUSIC_UPDATE_LIST,
        /// <summary>插入歌曲 = 121</summary>
        JO_MUSIC_INSERT_SONG = 121,
        /// <summary>删除歌曲 = 122</summary>
        JO_MUSIC_DELETE_SONG,
        /// <summary>移除歌曲 = 123</summary>
        JO_MUSIC_REMOVE_SONG,
        /// <summary>更新歌曲 = 124</summary>
        JO_MUSIC_UPDATE_SONG,
        /// <summary>添加歌曲到列表 = 131</summary>
        JO_MUSIC_ADDTO_LIST = 131,
        /// <summary>添加歌曲到收藏 = 132</summary>
        JO_MUSIC_ADDTO_FAV,
        /// <summary>移除歌曲到收藏 = 133</summary>
        JO_MUSIC_REMOVE_FAV,

        /// <summary>kuwo歌词图书馆参数连接 = 141</summary>
        JO_MUSIC_KUWO_PARAMS = 141,
        /// <summary>获取歌词图片库路径 = 142</summary>
        JO_MUSIC_SDCARD_INFO,
        /// <summary>初始化歌词图片库 = 143</summary>
        JO_MUSIC_INIT_LRCPIC,
        /// <summary>插入歌词图片库 = 144</summary>
        JO_MUSIC_INSERT_LRCPIC,
        /// <summary>铃声设置 = 150</summary>
        JO_MUSIC_RINGTONE_SET = 150,

        /// <summary>音乐级1XX</summary>
        JO_MUSIC_MAX = 199,



        /// <summary>备份级2XX</summary>
        JO_RESTORE_MIN = 200,

        /// <summary>恢复联系人 = 201</summary>
        JO_RESTORE_CONTACTS = 201,
        /// <summary>恢复短信 = 202</summary>
	    JO_RESTORE_SMS,
        /// <summary>恢复设置 = 203</summary>
        JO_RESTORE_SETTINGS,

        /// <summary>刷新备份文件 = 204</summary>
        JO_RESTORE_REFRESH_BACKUP = 204,
        /// <summary>初始化数据至备份文件 = 205</summary>
        JO_RESTORE_INIT_BACKUP,
        /// <summary>执行数据备份 = 206</summary>
        JO_RESTORE_DO_BACKUP,
        /// <summary>执行数据备份至云服务器 = 222</summary>
        JO_RESTORE_DO_BACKUP2CLOUD = 222,

        /// <summary>初始化恢复列表 = 207</summary>
        JO_RESTORE_INIT_RESTORE = 207,
        /// <summary>是否备份执行数据备份 = 208</summary>
        JO_RESTORE_SHOW_RESTORE_CHECK = 208,
        /// <summary>执行数据恢复 = 209</summary>
        JO_RESTORE_DO_RESTORE,
        /// <summary>从云服务器执行数据恢复 = 225</summary>
        JO_RESTORE_DO_RESTOREFROMCLOUD = 225,

        /// <summary>打开读取备份文件 = 210</summary>
        JO_RESTORE_OPEN_READ = 210,
        /// <summary>读取备份文件 = 211</summary>
        JO_RESTORE_READ,
        /// <summary>关闭读取备份文件 = 212</summary>
        JO_RESTORE_CLOSE_READ,
        /// <summary>从云服务器读取备份文件 = 213</summary>
        JO_RESTORE_READFROMCLOUD,
        /// <summary>关闭从云服务器读取备份文件 = 214</summary>
        JO_RESTORE_CLOSE_READFROMCLOUD,

        /// <summary>应用备份 = 215</summary>
        JO_RESTORE_BACKUP_APP = 215,
        /// <summary>
        /// Values 216 to 219 are set explicitly and stay inside the backup/restore group, bounded
        /// by JO_RESTORE_MIN 200 and JO_RESTORE_MAX 299. Each group has such MIN and MAX markers:
        /// system 50–99, music 100–199 and remote 300–399. A new command belongs between its own
        /// group's markers. The cloud backup and restore commands already take 222 and 225, so a
        /// new 2XX value must avoid both or the enum will hold duplicate codes.
        /// </summary>
        JO_RESTORE_UPDATE_APP_PROGRESS = 216,
        JO_RESTORE_DONOT_SEND = 217,
        JO_RESTORE_RESTORE_APP = 218,
        JO_RESTORE_UPDATE_RESTORE_APP_PROGRESS = 219,

        /// <summary>恢复级2XX</summary>
        JO_RESTORE_MAX = 299,



        /// <summary>远程命令 = 300</summary>
        JO_REMOTE_CMMAND = 300,
        /// <summary>远程写文件：打开 = 301</summary>
        JO_REMOTE_OPEN_WRITE = 301,
        /// <summary>远程写文件：写入 = 302</summary>
        JO_REMOTE_WRITE,
        /// <summary>远程写文件：关闭 = 303</summary>
        JO_REMOTE_CLOSE_WRITE,

        /// <summary>远程级3XX</summary>
        JO_REMOTE_MAX = 399
    }
}
namespace DALMEVIA.PCSuit.Consts
{
    /// <summary>
    /// Error codes: 0 is success, 1 to 3 are general failures, and the 100 range covers music
    /// playback, matching the music command range. Every value is explicit, so reordering members
    /// leaves the codes unchanged.
    /// </summary>
    public enum JOERROR
    {
        /// <summary>成功 = 0</summary>
        JO_ERR_SUCCESS = 0,
        /// <summary>未知错误 = 1</summary>
	    JO_ERR_UNKNOW = 1,
        /// <summary>处理异常 = 2</summary>
	    JO_ERR_EXCEPTION = 2,
        /// <summary>对象为空 = 3</summary>
	    JO_ERR_OBJ_NULL = 3,
        /// <summary>正在播放 = 100</summary>
        JO_ERR_PLAY_PULLING = 100,
        /// <summary>播放无歌曲 = 101</summary>
        JO_ERR_PLAY_NULL = 101,
        /// <summary>拉取出错 = 102</summary>
        JO_ERR_PLAY_PULL_FAILED = 102,
        /// <summary>播放出错 = 103</summary>
        JO_ERR_PLAY_FAILED = 103
    }
}
