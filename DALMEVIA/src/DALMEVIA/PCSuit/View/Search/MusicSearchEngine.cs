using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DALMEVIA.PCSuit.View.Music;
using SongEvents;


namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// Singleton search engine over songs, kept in three full-text indexes (title, artist, album)
    /// that follow SongCache insert, update and delete events.
    /// </summary>
    public class MusicSearchEngine : SearchEngine
    {
        #region field

        /// <summary>
        /// Set only through Load; Default returns null until Load has run.
        /// </summary>
        private static MusicSearchEngine mEngine = null;

        /// <summary>
        /// the key is the song's title
        /// </summary>
        ///<see cref="DALMEVIA.PCSuit.View.Music.Song"/>
        private readonly FullTextIndex<Song> mIndexByTitle = null;

        /// <summary>
        /// the key is the song's artist
        /// </summary>
        ///<see cref="DALMEVIA.PCSuit.View.Music.Song"/>
        private readonly FullTextIndex<Song> mIndexByArtist = null;

        /// <summary>
        /// the key is the song's album
        /// </summary>
        ///<see cref="DALMEVIA.PCSuit.View.Music.Song"/>
        private readonly FullTextIndex<Song> mIndexByAlbum = null;

        private List<Song> mData = null;

        private readonly object mIndexLock = new object();

        #endregion



        /// <summary>
        /// Selects which index matchContent and getContent use; the values have no other meaning in
        /// this file.
        /// </summary>
        public enum MusicIndex
        {
            Title = 1,
            Artist = 2,
            Album = 3
        }




        #region constructor

        private MusicSearchEngine(List<Song> data)
        {
            mIndexByTitle = new FullTextIndex<Song>();
            mIndexByArtist = new FullTextIndex<Song>();
            mIndexByAlbum = new FullTextIndex<Song>();

            //set listener            
            SongCaching.SongCache.GetInstance().Updated += new EventHandler<SongCacheEventArgs>(updateIndex);
            SongCaching.SongCache.GetInstance().Inserted += new EventHandler<SongCacheEventArgs>(insertIndex);
            SongCaching.SongCache.GetInstance().Deleted += new EventHandler<SongCacheEventArgs>(deleteIndex);

            //build index
            loadData(data);
        }
        #endregion




        #region function

        /// <summary>
        /// SearchEngine's static field access function
        /// </summary>
        public static MusicSearchEngine Default
        {
            get { return mEngine; }
        }

        /// <summary>
        /// load data to MusicSearchEngine.
        /// </summary>
        public static MusicSearchEngine Load(List<Song> data)
        {
            //condition 1
            if (data == null)
            {
                // A null list replaces the engine with a fresh empty one instead of reloading the
                // existing instance.
                mEngine = new MusicSearchEngine(new List<Song>());
                return mEngine;
            }           

            //condition 2
            if (mEngine == null)
            {
                mEngine = new MusicSearchEngine(data);
            }
            else
            {
                // Reusing the instance keeps the cache subscriptions made in the constructor.
                mEngine.loadData(data);
            }

            return mEngine;
        }


        private void deleteIndex(object sender, SongCacheEventArgs e)
        {
            lock (mIndexLock)
            // Only single-song events change the index; events carrying several songs are ignored
            // here.
            if (e.Data.Count == 1)
            {
                // BUILDINDEX makes Search skip requests while the three indexes are being changed.
                state = SearchEngineState.BUILDINDEX;

                Song song = e.Data[0];
                mIndexByTitle.Remove(song);
                mIndexByArtist.Remove(song);
                mIndexByAlbum.Remove(song);

                state = SearchEngineState.READY;
            }
        }

        private void insertIndex(object sender, SongCacheEventArgs e)
        {
            lock (mIndexLock)
            if (e.Data.Count == 1)
            {
                state = SearchEngineState.BUILDINDEX;

                Song song = e.Data[0];
                mIndexByTitle.Insert(song.title, song);
                mIndexByArtist.Insert(song.artist, song);
                mIndexByAlbum.Insert(song.album, song);

                state = SearchEngineState.READY;
            }
        }

        private void updateIndex(object sender, SongCacheEventArgs e)
        {
            lock (mIndexLock)
            if (e.Data.Count == 1)
            {
                state = SearchEngineState.BUILDINDEX;

                Song song = e.Data[0];
                mIndexByTitle.Update(song.title, song);
                mIndexByArtist.Update(song.artist, song);
                mIndexByAlbum.Update(song.album, song);

                state = SearchEngineState.READY;
            }
        }


        private void loadData(List<Song> data)
        {
            lock (mIndexLock)
            {
            // The indexes are cleared at once, but they are refilled on a pool thread, so searches
            // made before that finishes may find nothing.
            mData = data;
            mIndexByTitle.Clear();
            mIndexByArtist.Clear();
            mIndexByAlbum.Clear();
          
            //a running build is waited for first, so a rebuild for the new data is always queued.
            if (state != SearchEngineState.BUILDINDEX)
            {
                ThreadPool.QueueUserWorkItem(this.BuildIndex);
            }
            }
        }


       
        /// <summary>
        /// match request's condition from engine
        /// </summary>
        /// <param name="request"></param>
        public override void Search(SearchRequest request)
        {
            //if state is BUILDINDEX, will not search and return anymore until state is READY.
            if (!Monitor.TryEnter(mIndexLock))
            {
                return;
            }
            try
            {
            if (state == SearchEngineState.READY)
            {
                //push state to busy
                state = SearchEngineState.BUSY;

                //define response
                request.response = new SearchResponse();

              
                List<Song> final = null;
                Dictionary<Song, List<SearchMatch>> titleMatchSet = new Dictionary<Song, List<SearchMatch>>();
                Dictionary<Song, List<SearchMatch>> artistMatchSet = new Dictionary<Song, List<SearchMatch>>();
                Dictionary<Song, List<SearchMatch>> albumMatchSet = new Dictionary<Song, List<SearchMatch>>();
                if (!string.IsNullOrEmpty(request.keyword))
                {
                    //format keyword, splite keyword into keyword blocks
                    List<string> keywordBlocks = null;
                    List<string> orginalBlocks = null;
                    // The three lists run in parallel, one entry per keyword block, as filled by
                    // FormatKeyword.
                    List<bool> chnFlags = null;
                    // A false return means the keyword holds no usable blocks; state must go back
                    // to READY before returning or every later search is skipped.
                    if (TextNormalizer.FormatKeyword(request.keyword, out keywordBlocks, out orginalBlocks, out chnFlags) == false)
                    {
                        state = SearchEngineState.READY;
                        return;//no keyword. !important          
                    }
                                       
                    /************************matching strategy******************************/

                    //match song's title
                    List<Dictionary<Song, List<SearchMatch>>> titleSet = matchContent(ref titleMatchSet, keywordBlocks, orginalBlocks, chnFlags, MusicIndex.Title);
                    //match song's artist
                    List<Dictionary<Song, List<SearchMatch>>> artistSet = matchContent(ref artistMatchSet, keywordBlocks, orginalBlocks, chnFlags, MusicIndex.Artist);
                    //match song's album
                    List<Dictionary<Song, List<SearchMatch>>> albumSet = matchContent(ref albumMatchSet, keywordBlocks, orginalBlocks, chnFlags, MusicIndex.Album);

                    /************************end******************************/



                    /***********************build merge set*******************************/

                    //merge matching set
                    final = new List<Song>();

                    //merge title
                    if (titleSet.Count > 0)
                    {
                        foreach (Dictionary<Song, List<SearchMatch>> one in titleSet)
                        {
                            foreach (Song key in one.Keys)
                            {
                                //the result song list may be not a standard set, because we can't promise
                                //the index is valid.
                                if (!final.Contains(key))
                                {
                                    final.Add(key);
                                }
                            }
                        }
                    }

                    //merge artist
                    if (artistSet.Count > 0)
                    {
                        foreach (Dictionary<Song, List<SearchMatch>> one in artistSet)
                        {
                            foreach (Song key in one.Keys)
                            {
                                //the result song list may be not a standard set, because we can't promise
                                //the index is valid.
                                if (!final.Contains(key))
                                {
                                    final.Add(key);
                                }
                            }
                        }
                    }

                    //merge album
                    if (albumSet.Count > 0)
                    {
                        foreach (Dictionary<Song, List<SearchMatch>> one in albumSet)
                        {
                            foreach (Song key in one.Keys)
                            {
                                //the result song list may be not a standard set, because we can't promise
                                //the index is valid.
                                if (!final.Contains(key))
                                {
                                    final.Add(key);
                                }
                            }
                        }
                    }

                    /************************end******************************/

                } //end: if (!string.IsNullOrEmpty(request.keyword))
                else //match all songs
                {
                    // An empty keyword returns every loaded song; the three match sets stay empty,
                    // so no highlights are produced.
                    final = mData;
                }



                /**************************merge matches***********************************/
                //merge matched song with the songs which can match all condition
                List<Song> result;
                List<List<List<SearchMatch>>> finalMatchSet;//the merged match set
                // Only songs in final are kept, and finalMatchSet is indexed as [title, artist,
                // album][song], in the same order as the three match sets passed here, which
                // project relies on.
                Matcher<Song>.MergeMatchs(new List<Dictionary<Song, List<SearchMatch>>>() { titleMatchSet, artistMatchSet, albumMatchSet }, final, out result, out finalMatchSet);
                /**************************end***********************************/

                //project song to client list by request's projection
                project(request, result, finalMatchSet);


                //push state to ready
                state = SearchEngineState.READY;
            }
            }
            finally
            {
                Monitor.Exit(mIndexLock);
            }
        }

        /// <summary>
        /// Build fulltext index for mEngine. [Context: another thread]
        /// </summary>
        public override void BuildIndex()
        {
            //build index for mData
            lock (mData)
            {
                // Null, empty and "<unknown>" fields are left out of the index, so such songs can
                // only be returned by an empty keyword.
                foreach (Song song in mData)
                {
                    //build full-text index by song's title
                    if (isValidContent(song.title))
                    {
                        mIndexByTitle.Insert(song.title, song);
                    }

                    //build full-text index by song's artist
                    if (isValidContent(song.artist))
                    {
                        mIndexByArtist.Insert(song.artist, song);
                    }

                    //build full-text index by song's album
                    if (isValidContent(song.album))
                    {
                        mIndexByAlbum.Insert(song.album, song);
                    }
                }
            }
        }

        /// <summary>
        /// Build fulltext index for mEngine. [Context: another thread]
        /// </summary>
        /// <param name="obj"></param>
        public void BuildIndex(object obj)
        {
            // BUILDINDEX holds off Search and further loadData builds until the full rebuild
            // completes.
            lock (mIndexLock)
            {
            state = SearchEngineState.BUILDINDEX;//push state to busy

            BuildIndex();

            state = SearchEngineState.READY;//push state to ready
            }
        }



        /// <summary>
        /// match request's keyword blocks from index with specific match stragety for a specific song's one content.
        /// match order:
        /// exact(EN) → contains(CHN) → start-with(EN)
        /// </summary>
        /// <returns>match result map</returns>
        private List<Dictionary<Song, List<SearchMatch>>> matchContent(ref Dictionary<Song, List<SearchMatch>> matchSet, List<string> keywordBlocks, List<string> orginalBlocks, List<bool> chnFlags, MusicIndex index)
        {
            //1. select which index is going to be used to match
            FullTextIndex<Song> indexMap = null;
            switch (index)
            {
                case MusicIndex.Title:
                    indexMap = mIndexByTitle;
                    break;
                case MusicIndex.Artist:
                    indexMap = mIndexByArtist;
                    break;
                case MusicIndex.Album:
                    indexMap = mIndexByAlbum;
                    break;
                default:
                    // Unknown values fall back to the title index.
                    indexMap = mIndexByTitle;
                    break;
            }


            //2. foreach every keyword block, stagety step by step
            List<Dictionary<Song, List<SearchMatch>>> result = new List<Dictionary<Song, List<SearchMatch>>>();
            for (int i = 0; i < keywordBlocks.Count; i++)
            {
                //2.1 match exact for Ascii
                if (indexMap.ContainsKey(keywordBlocks[i]) && !chnFlags[i])
                {
                    result.Add(indexMap[keywordBlocks[i]]);
                    foreach (KeyValuePair<Song, List<SearchMatch>> pair in indexMap[keywordBlocks[i]])
                    {
                        Matcher<Song>.AddMatch(ref matchSet, pair.Key, pair.Value);
                    }
                }

                //2.2 match fuzzy for Chinese
                if (indexMap.ContainsKey(keywordBlocks[i]) && chnFlags[i])
                {
                    Dictionary<Song, List<SearchMatch>> matched = new Dictionary<Song, List<SearchMatch>>();
                    foreach (KeyValuePair<Song, List<SearchMatch>> pair in indexMap[keywordBlocks[i]])
                    {
                        //filter again
                        string content = getContent(pair.Key, index);
                        // The Chinese block key only pre-selects candidates; the original block
                        // must still occur in the lower-cased content before a match is recorded.
                        if (content.ToLower().Contains(orginalBlocks[i]))
                        {
                            List<SearchMatch> matches = Matcher<Song>.Match(content, orginalBlocks[i]);
                            matched.Add(pair.Key, matches);
                        }
                    }
                    if (matched.Count > 0)
                    {
                        result.Add(matched);
                        foreach (KeyValuePair<Song, List<SearchMatch>> pair in matched)
                        {
                            Matcher<Song>.AddMatch(ref matchSet, pair.Key, pair.Value);
                        }
                    }
                }

                //2.3 match start with
                if (indexMap.ContainsKey(keywordBlocks[i].Substring(0, 1)) && !chnFlags[i])
                {
                    Dictionary<Song, List<SearchMatch>> initials = indexMap[keywordBlocks[i].Substring(0, 1)];
                    Dictionary<Song, List<SearchMatch>> matched = new Dictionary<Song, List<SearchMatch>>();
                    foreach (KeyValuePair<Song, List<SearchMatch>> pair in initials)
                    {
                        //filter again
                        string content = getContent(pair.Key, index);
                        if (content.ToLower().Contains(keywordBlocks[i]))
                        {
                            List<SearchMatch> matches = Matcher<Song>.Match(content, keywordBlocks[i]);
                            matched.Add(pair.Key, matches);
                        }
                    }
                    if (matched.Count > 0)
                    {
                        result.Add(matched);
                        foreach (KeyValuePair<Song, List<SearchMatch>> pair in matched)
                        {
                            Matcher<Song>.AddMatch(ref matchSet, pair.Key, pair.Value);
                        }
                    }

                }
            }//end: for
            return result;
        }


        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <param name="song">The song.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private string getContent(Song song, MusicIndex index)
        {
            switch (index)
            {
                case MusicIndex.Title:
                    return song.title;
                case MusicIndex.Artist:
                    return song.artist;
                case MusicIndex.Album:
                    return song.album;
                default:
                    // Unknown values give null, and the callers would then fail on ToLower.
                    return null;
            }
        }



        /// <summary>
        /// Projects the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="result">The result.</param>
        /// <param name="finalMatchSet">The final match set.</param>
        private void project(SearchRequest request, List<Song> result, List<List<List<SearchMatch>>> finalMatchSet)
        {
            //project match song to client list
            for (int i = 0; i < result.Count; i++)
            {
                //id
                if ((request.projections & 1) == 1)
                {
                    request.response.results.Add(result[i].id);
                    request.response.results.Add(null);
                }

                //star
                if ((request.projections & 2) == 2)
                {
                    request.response.results.Add(result[i].star);
                    request.response.results.Add(null);
                }

                //title
                if ((request.projections & 4) == 4)
                {
                    request.response.results.Add(result[i].title);
                    request.response.results.Add(finalMatchSet[0][i]);
                }

                //duration
                if ((request.projections & 8) == 8)
                {
                    request.response.results.Add(result[i].duration);
                    request.response.results.Add(null);
                }

                //artist
                if ((request.projections & 16) == 16)
                {
                    request.response.results.Add(result[i].artist);
                    request.response.results.Add(finalMatchSet[1][i]);
                }
                //album
                if ((request.projections & 32) == 32)
                {
                    request.response.results.Add(result[i].album);                   
                    request.response.results.Add(finalMatchSet[2][i]);
                }

                //filename
                if ((request.projections & 64) == 64)
                {
                    request.response.results.Add(result[i].filename);
                    request.response.results.Add(null);
                }

                //lyric
                if ((request.projections & 128) == 128)
                {
                    request.response.results.Add(result[i].lyric);
                    request.response.results.Add(null);
                }

                //artist picture
                if ((request.projections & 256) == 256)
                {
                    request.response.results.Add(result[i].arpic);
                    request.response.results.Add(null);
                }

                //album picture
                if ((request.projections & 512) == 512)
                {
                    request.response.results.Add(result[i].alpic);
                    request.response.results.Add(null);
                }
            }
        }

        /// <summary>
        /// Determine whether word is valid to be indexed.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool isValidContent(string data)
        {
            //unkown artist
            if (string.IsNullOrEmpty(data))
            {
                return false;
            }
            else if (string.Compare(data, "<unknown>", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            return true;

        }//end: isValidContent

        #endregion
    }
}
