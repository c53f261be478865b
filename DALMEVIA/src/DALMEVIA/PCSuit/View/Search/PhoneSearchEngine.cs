using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static DALMEVIA.PCSuit.Contact;

namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// Singleton engine matching phones by digits in their number, with an id lookup that is
    /// rebuilt on each load.
    /// </summary>
    public class PhoneSearchEngine : SearchEngine
    {
        #region field

        /// <summary>
        /// singleton instance
        /// </summary>
        private static PhoneSearchEngine mEngine = null;

        /// <summary>
        /// the key is the phone's id
        /// </summary>
        ///<see cref="DALMEVIA.PCSuit.Contact.Phone"/>
        private readonly Dictionary<string, DALMEVIA.PCSuit.Contact.Phone> mIndexById = null;

        /// <summary>
        /// phones list
        /// </summary>
        private List<DALMEVIA.PCSuit.Contact.Phone> mData = null;

        private readonly Object mBuildLock = new Object();

        #endregion




        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneSearchEngine"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        private PhoneSearchEngine(List<DALMEVIA.PCSuit.Contact.Phone> data)
        {            
            //initialize index            
            mIndexById = new Dictionary<string,DALMEVIA.PCSuit.Contact.Phone>();
          
            //build index
            loadData(data);
        }
        #endregion




        #region function

        /// <summary>
        /// SearchEngine's static field access function
        /// </summary>
        public static PhoneSearchEngine Default
        {
            get { return mEngine; }
        }

        /// <summary>
        /// load data to PhoneSearchEngine.
        /// </summary>
        public static PhoneSearchEngine Load(List<DALMEVIA.PCSuit.Contact.Phone> data)
        {
            //condition 1
            if (data == null)
            {               
                mEngine = new PhoneSearchEngine(new List<DALMEVIA.PCSuit.Contact.Phone>());               
                return mEngine;
            }
            
            //condition 2
            if (mEngine == null)
            {	
                mEngine = new PhoneSearchEngine(data);               
            }
            else
            {
                mEngine.loadData(data);
            }
			
            return mEngine;
        }


        /// <summary>
        /// Loads the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        private void loadData(List<DALMEVIA.PCSuit.Contact.Phone> data)
        {
            //a build in progress finishes before the new data replaces it; builds run one at a time.
            lock (mBuildLock)
            {
                mData = data;
                mIndexById.Clear();
            }

            ThreadPool.QueueUserWorkItem(this.BuildIndex);
        }


        /// <summary>
        /// match request's condition from engine
        /// </summary>
        /// <param name="request"></param>
        public override void Search(SearchRequest request)
        {
            //if state is BUILDINDEX, will not search and return anymore until state is READY.
            if (state == SearchEngineState.READY)
            {
                //push state to busy
                state = SearchEngineState.BUSY;

                //define response
                request.response = new SearchResponse();

                List<DALMEVIA.PCSuit.Contact.Phone> final = new List<DALMEVIA.PCSuit.Contact.Phone>();             
                Dictionary<string, List<SearchMatch>> numberMatchSet = new Dictionary<string, List<SearchMatch>>();
                
                long number = 0;
                // Only a keyword that parses as a long is searched, so "+86" or "010-1" returns
                // nothing; leading zeros still match because Contains uses the original string.
                if (!string.IsNullOrEmpty(request.keyword) && long.TryParse(request.keyword, out number))
                {
                    //get phones whose number contains the keyword into the final
                    foreach (DALMEVIA.PCSuit.Contact.Phone phone in mData)
                    {
                        // Phones without an _id are never matched, because their highlights are
                        // stored by _id; an _id seen twice keeps only the first phone.
                        if (!string.IsNullOrEmpty(phone.number) && phone.number.Contains(request.keyword) && !final.Contains(phone) 
                            && !string.IsNullOrEmpty(phone._id) && !numberMatchSet.ContainsKey(phone._id))
                        {
                            final.Add(phone);
                            List<SearchMatch> matches = Matcher<DALMEVIA.PCSuit.Contact.Phone>.Match(phone.number, request.keyword);
                            numberMatchSet.Add(phone._id, matches);
                        }
                    }                                      
                }//end: if (!string.IsNullOrEmpty(request.keyword))
                              
               
                //filter phone
                List<DALMEVIA.PCSuit.Contact.Phone> result = filter(request, final);
                              
                //project match phone to client list by request's projection
                List<List<SearchMatch>> matchs = new List<List<SearchMatch>>();
                // matchs has the same order as result only when every phone in result has its _id
                // in numberMatchSet, which holds because result is drawn from final.
                foreach (DALMEVIA.PCSuit.Contact.Phone phone in result)
                {
                    if (!string.IsNullOrEmpty(phone._id) && numberMatchSet.ContainsKey(phone._id))
                    {
                        matchs.Add(numberMatchSet[phone._id]);
                    }
                }
                project(request, result, matchs);

                //push state to ready
                state = SearchEngineState.READY;
            }
        }
        


        /// <summary>
        /// Searches the by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public DALMEVIA.PCSuit.Contact.Phone SearchById(string id)
        {
            if (!string.IsNullOrEmpty(id) && mIndexById.ContainsKey(id))
            {
                return mIndexById[id];
            }
            return null;
        }

        /// <summary>
        /// Filters the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="phones">The phones.</param>
        /// <returns></returns>
        private List<DALMEVIA.PCSuit.Contact.Phone> filter(SearchRequest request, List<DALMEVIA.PCSuit.Contact.Phone> phones)
        {
            //filter
            List<DALMEVIA.PCSuit.Contact.Phone> result = null;
            // A phone is kept only if it passes every filter; null or empty filters return the
            // list unfiltered.
            if (request.filters != null && request.filters.Count != 0)
            {
                result = new List<DALMEVIA.PCSuit.Contact.Phone>();
                foreach (DALMEVIA.PCSuit.Contact.Phone phone in phones)
                {
                    bool discard = false;
                    foreach (SearchFilter filter in request.filters)
                    {
                        if (!isInFilterBloack(filter, phone))
                        {
                            discard = true;
                            break;
                        }
                    }

                    if (!discard)
                    {
                        result.Add(phone);
                    }
                }
            }
            else
            {
                result = phones;
            }
            return result;
        }


        /// <summary>
        /// Is the phone in the filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="phone"></param>
        /// <returns></returns>
        private bool isInFilterBloack(SearchFilter filter, DALMEVIA.PCSuit.Contact.Phone phone)
        {
            // The int is read as a PhoneFilter; values it does not handle, and operators other
            // than EQ and NEQ, let every phone through.
            PhoneFilter phoneFilter = (PhoneFilter)filter.filter;
            switch(phoneFilter)
            {
                case PhoneFilter.PHONETYPE:
                    switch(filter.op)
                    {
                        case SearchFilterOperator.EQ:
                            return eq(phone, filter.content);
                        case SearchFilterOperator.NEQ:
                            return !eq(phone, filter.content);
                        default:
                            return true;
                    }                    
                default:
                    return true;
            }          
        }


        /// <summary>
        /// Eqs the specified phone.
        /// </summary>
        /// <param name="phone">The phone.</param>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        private bool eq(DALMEVIA.PCSuit.Contact.Phone phone, string content)
        {
            int value = 0;
            // Content that is not an integer counts as equal, so NEQ with such content drops every
            // phone.
            if (int.TryParse(content, out value) && phone.type != value)
            {
                return false;
            }

            return true;

        }//end: eq
      
       
        
        /// <summary>
        /// Build id index for mEngine. [Context: another thread]
        /// </summary>
        public override void BuildIndex()
        {
            //build id index for mIndexById
            lock (mData)
            {
                foreach (DALMEVIA.PCSuit.Contact.Phone phone in mData)
                {
                    // The first phone with a given _id wins; later duplicates and empty ids are
                    // not indexed.
                    if (!string.IsNullOrEmpty(phone._id) && !mIndexById.ContainsKey(phone._id))
                    {
                        mIndexById.Add(phone._id, phone);
                    }
                }
            }
        }
       
        /// <summary>
        /// Build id index for mEngine. [Context: another thread]
        /// </summary>
        /// <param name="obj"></param>
        private void BuildIndex(object obj)
        {
            lock (mBuildLock)
            {
                mIndexById.Clear();

                state = SearchEngineState.BUILDINDEX;//push state to busy

                BuildIndex();

                state = SearchEngineState.READY;//push state to ready
            }
        }

     

        /// <summary>
        /// Projects the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="phones">The result.</param>
        /// <param name="matchs">The match set of number of phone.</param>
        private static void project(SearchRequest request, List<DALMEVIA.PCSuit.Contact.Phone> phones, List<List<SearchMatch>> matchs)
        {
            //project results        
            for (int i = 0; i < phones.Count; i++)
            {
                //id
                if ((request.projections & 1) == 1)
                {
                    request.response.results.Add(phones[i]._id);
                    request.response.results.Add(null);
                }

                //type
                if ((request.projections & 2) == 2)
                {
                    request.response.results.Add(phones[i].type);
                    request.response.results.Add(null);
                }

                //number
                if ((request.projections & 4) == 4)
                {
                    request.response.results.Add(phones[i].number);
                    request.response.results.Add(matchs[i]);
                }

                //label
                if ((request.projections & 8) == 8)
                {
                    request.response.results.Add(phones[i].label);
                    request.response.results.Add(null);
                }             
             }
        }

        #endregion
    }
}
