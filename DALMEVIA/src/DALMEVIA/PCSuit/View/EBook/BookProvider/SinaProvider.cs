/*
 * Adapts a remote book catalogue to the BaseProvider contract. Each query method builds a request
 * URL from its arguments, fetches it with HttpService and deserializes the XML reply. It then maps
 * every entry onto a Book with a fixed culture, an authorised license and the TXT format.
 * Categories are loaded separately from a cloud API into the shared Categories map, which
 * GetBookMetadata and Categorize read, so GetCategories has to run first for categories to
 * resolve. Each HTTP-based method reports a non-OK status or any exception by returning false,
 * with total set to 0 where it has one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.Xml.Serialization;
using System.Web;
using DALMEVIA.PCSuit.View.EBook.Model;
using CoreUtils.Network.Protocols;
using DALMEVIA.PCSuit.Properties;
using Newtonsoft.Json;
using CoreUtils.Cloud;

namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    public class SinaProvider : BaseProvider
    {
        public override string ProviderId
        {
            get { return ResourcesEBook.SinaProviderId; }
        }

        public override string ProviderName
        {
            get { return ResourcesEBook.SinaProviderName; }
        }

        /// <summary>
        /// Overrides the inherited paging defaults: 15 books per list page and 50 for
        /// recommendations.
        /// </summary>
        public SinaProvider()
            : base()
        {
            PageSize = 15;
            RecommendSize = 50;
        }

        /// <summary>
        /// 把新浪的格式转换为本系统定义的格式
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        private BookState Convert2BookState(string status)
        {
            // These are substring matches tried in order, so a status containing both the updating
            // and the finished marker counts as Updating, and one matching none gives Unknown. A
            // null status throws here, and the calling method's catch turns that into a false
            // result.
            if (status.Contains(ResourcesEBook.SinaBookState_Updating))
            {
                return BookState.Updating;
            }
            else if (status.Contains(ResourcesEBook.SinaBookState_Finished))
            {
                return BookState.Completed;
            }
            else if (status.Contains(ResourcesEBook.SinaBookState_Part))
            {
                return BookState.Part;
            }

            return BookState.Unknown;
        }

        /// <summary>
        /// Retrieve detailed information of a book
        /// </summary>
        /// <param name="id"></param>
        /// <param name="book"></param>
        /// <returns></returns>
        public override bool GetBookMetadata(string id, ref Model.Book book)
        {
            String url = String.Format("http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_intro&bid={0}", id);
            try
            {
                // Disposing the response also ends the stream the XmlReader reads from. A non-OK
                // status returns false without touching the book.
                using (HttpWebResponse response = HttpService.GetHttpResponse(url))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(reader);

                            //解析简介
                            XmlNodeList introNodeList = xmlDoc.GetElementsByTagName("book_intro");
                            // Missing nodes are not errors: the book keeps its earlier
                            // introduction or category and the method still returns true.
                            if (introNodeList.Count > 0)
                            {
                                // The service marks line breaks with HTML break tags, and these
                                // become platform newlines.
                                book.Introduction = introNodeList[0].InnerText.Replace("<br />", Environment.NewLine);
                            }

                            //解析子分类
                            XmlNodeList categoryIdNodeList = xmlDoc.GetElementsByTagName("cate_id");
                            // The category is resolved only through the map that GetCategories
                            // fills, so an unknown or absent cate_id leaves book.Category
                            // unchanged.
                            if (categoryIdNodeList.Count > 0 && Categories.ContainsKey(categoryIdNodeList[0].InnerText))
                            {
                                book.Category = Categories[categoryIdNodeList[0].InnerText];
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Reached only for an OK response whose body loaded as XML.
                return true;
            }
            catch
            {
                // Network errors, malformed XML and every other exception are all reported as a
                // plain false.
                return false;
            }
        }

        /// <summary>
        /// JSON shape of the category list from the cloud API: an array of id and name pairs plus a
        /// provider tag. The field names must match the JSON keys for JsonConvert to fill them.
        /// </summary>
        class SinaCategories
        {
            public List<SinaCategory> categories;
            public string provider;
        }
        class SinaCategory
        {
            public string id;
            public string name;
        }
        /// <summary>
        /// Retrieves book list with requested category
        /// </summary>
        /// <param name="category"></param>
        /// <param name="books"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public override bool Categorize(string category, ref List<DALMEVIA.PCSuit.View.EBook.Model.Book> books, int page, int pageSize, out int total)
        {
            String url = String.Format("http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_category&cid={0}&page={1}&page_size={2}", category, page, pageSize);
            try
            {
                using (HttpWebResponse response = HttpService.GetHttpResponse(url))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            XmlSerializer xmlSer = new XmlSerializer(typeof(SinaCategorizeResponse));
                            SinaCategorizeResponse o = (SinaCategorizeResponse)xmlSer.Deserialize(reader);

                            // book_total from the reply is returned as total and is also cached
                            // below as the category's BookCount.
                            total = o.book_total;

                            if (Categories.ContainsKey(category))
                            {
                                Categories[category].BookCount = o.book_total;
                            }

                            foreach (var book in o.books)
                            {
                                // Each book's Category is looked up in the shared map by the
                                // requested id, not read from the reply.
                                Book w3cBook = new Book()
                                {
                                    Author = book.author,
                                    BookId = book.book_id,
                                    Category = Categories[category],
                                    CoverImage = String.IsNullOrEmpty(book.book_cover_thumb) ? null : new Uri(book.book_cover_thumb),
                                    Culture = ResourcesEBook.Language_zh_cn,
                                    LicenseType = LicenseType.Authorised,
                                    State = Convert2BookState(book.status),
                                    Title = book.name,
                                    Introduction = book.intro,
                                };

                                // Every book is tagged as available in TXT only. GetBookContent
                                // builds the same download URL whatever format is asked for.
                                w3cBook.AddFormat(BookFormat.TXT);

                                DateTime updatetime = DateTime.MinValue;

                                // An updatetime that TryParse rejects, or a missing one, falls
                                // back to DateTime.MinValue instead of failing the whole list.
                                // TryParse reads the text with the current culture.
                                if (DateTime.TryParse(book.updatetime, out updatetime))
                                {
                                    w3cBook.UpdatedTime = updatetime;
                                }
                                else
                                {
                                    w3cBook.UpdatedTime = DateTime.MinValue;
                                }

                                //把书添加到list中
                                books.Add(w3cBook);
                            }
                            return true;
                        }
                    }
                    else
                    {
                        total = 0;
                        return false;
                    }
                }
            }
            catch
            {
                total = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取新浪书城的分类，目前只有一层分类
        /// </summary>
        /// <returns></returns>
        public override bool GetCategories(ref List<Category> categories)
        {
            // The cloud call sits outside the try, so an exception from CallCloudAPI itself
            // reaches the caller; only failures while parsing or filling the map return false. A
            // code of 1 marks success, as in the other cloud calls in this program.
            CloudReturnData crd = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, "{type:categories,provider:sina}");
            if (crd != null && crd.code == 1 && crd.data != null)
            {
                try
                {
                    // The payload is turned back into JSON text with ToString and then read as
                    // SinaCategories.
                    SinaCategories sinaCategories = JsonConvert.DeserializeObject<SinaCategories>(crd.data.ToString());

                    foreach (var data in sinaCategories.categories)
                    {
                        // Entries go into the shared Categories map keyed by id, which is the key
                        // that Categorize and GetBookMetadata look up.
                        Categories.Add(
                            data.id, new Category()
                            {
                                CategoryId = data.id,
                                Title = data.name
                            }
                        );
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 从新浪搜索图书
        /// </summary>
        /// <param name="query"></param>
        /// <param name="books"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public override bool Search(Query query, ref List<DALMEVIA.PCSuit.View.EBook.Model.Book> books, int page, int pageSize, out int total)
        {
            // The keyword is URL-encoded so that spaces and non-ASCII text survive in the query
            // string. query.Subject is sent as its numeric enum value, so a member with value 2
            // becomes search_type=2. This channel names the page size num rather than page_size.
            String url = String.Format("http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_search&q={0}&page={1}&num={2}&search_type={3}", HttpUtility.UrlEncode(query.Keyword), page, pageSize, (int)query.Subject);
            try
            {
                using (HttpWebResponse response = HttpService.GetHttpResponse(url))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            XmlSerializer xmlSer = new XmlSerializer(typeof(SinaSearchResponse));
                            SinaSearchResponse o = (SinaSearchResponse)xmlSer.Deserialize(reader);

                            total = o.book_total;

                            foreach (var book in o.results)
                            {
                                // Search results carry title and read_count, whereas the other
                                // replies use name and have no read count.
                                Book w3cBook = new Book()
                                {
                                    Author = book.author,
                                    BookId = book.book_id,
                                    Category = null, //搜索时没有返回子分类ID,有子模块负责动态查询
                                    CoverImage = String.IsNullOrEmpty(book.book_cover_thumb) ? null : new Uri(book.book_cover_thumb),
                                    Culture = ResourcesEBook.Language_zh_cn,
                                    LicenseType = LicenseType.Authorised,
                                    State = Convert2BookState(book.status),
                                    Title = book.title,
                                    ReadCount = book.read_count,
                                    Introduction = book.intro,
                                };

                                w3cBook.AddFormat(BookFormat.TXT);

                                DateTime updatetime = DateTime.MinValue;

                                if (DateTime.TryParse(book.updatetime, out updatetime))
                                {
                                    w3cBook.UpdatedTime = updatetime;
                                }
                                else
                                {
                                    w3cBook.UpdatedTime = DateTime.MinValue;
                                }

                                //把结果添加到list中
                                books.Add(w3cBook);
                            }
                            return true;
                        }
                    }
                    else
                    {
                        total = 0;
                        return false;
                    }
                }
            }
            catch
            {
                total = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取排行
        /// </summary>
        /// <param name="books"></param>
        /// <param name="rankAttribute"></param>
        /// <param name="rankPeriod"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public override bool Rank(ref List<DALMEVIA.PCSuit.View.EBook.Model.Book> books, RankAttribute rankAttribute, RankPeriod rankPeriod, int page, int pageSize, out int total)
        {
            try
            {
                // The period goes out as a one-character label. Any period other than Day, Week or
                // Month maps to the all-time label.
                String timeRangeResult = null;

                if (rankPeriod == RankPeriod.Day)
                {
                    timeRangeResult = "日";
                }
                else if (rankPeriod == RankPeriod.Week)
                {
                    timeRangeResult = "周";
                }
                else if (rankPeriod == RankPeriod.Month)
                {
                    timeRangeResult = "月";
                }
                else
                {
                    timeRangeResult = "总";
                }
                // The label is URL-encoded because it is non-ASCII text.
                String url = String.Format("http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_top&ds={0}&page={1}&page_size={2}", HttpUtility.UrlEncode(timeRangeResult), page, pageSize);
                using (HttpWebResponse response = HttpService.GetHttpResponse(url))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            XmlSerializer xmlSer = new XmlSerializer(typeof(SinaRankResponse));
                            SinaRankResponse o = (SinaRankResponse)xmlSer.Deserialize(reader);

                            total = o.book_total;

                            foreach (var book in o.books)
                            {
                                Book w3cBook = new Book()
                                {
                                    Author = book.author,
                                    BookId = book.book_id,
                                    Category = null, //搜索时没有返回子分类ID,有子模块负责动态查询
                                    CoverImage = String.IsNullOrEmpty(book.book_cover_thumb) ? null : new Uri(book.book_cover_thumb),
                                    Culture = ResourcesEBook.Language_zh_cn,
                                    LicenseType = LicenseType.Authorised,
                                    State = Convert2BookState(book.status),
                                    Title = book.name,
                                    Introduction = book.intro
                                };

                                w3cBook.AddFormat(BookFormat.TXT);

                                DateTime updatetime = DateTime.MinValue;

                                if (DateTime.TryParse(book.updatetime, out updatetime))
                                {
                                    w3cBook.UpdatedTime = updatetime;
                                }
                                else
                                {
                                    w3cBook.UpdatedTime = DateTime.MinValue;
                                }

                                //把结果添加到list中
                                books.Add(w3cBook);
                            }

                            return true;
                        }
                    }
                    else
                    {
                        total = 0;
                        return false;
                    }
                }
            }
            catch
            {
                total = 0;
                return false;
            }
        }

        /// <summary>
        /// 推荐图书
        /// </summary>
        /// <param name="books"></param>
        /// <param name="page"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public override bool Recommend(ref List<Book> books, Guid user, int page, int pageSize, out int total)
        {
            // This channel takes the page as cpage and the size as num.
            String url = String.Format("http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_recommend&cpage={0}&num={1}", page, pageSize);
            try
            {
                using (HttpWebResponse response = HttpService.GetHttpResponse(url))
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                        {
                            XmlSerializer xmlSer = new XmlSerializer(typeof(SinaRecommendResponse));
                            SinaRecommendResponse o = (SinaRecommendResponse)xmlSer.Deserialize(reader);

                            // total is the number of books in this reply, not a server-side total.
                            // A full page of 15 books reports 15, so a caller cannot work out a
                            // page count from it.
                            total = o.books.Count;

                            foreach (var book in o.books)
                            {
                                Book w3cBook = new Book()
                                {
                                    Author = book.author,
                                    BookId = book.book_id,
                                    Category = null, //搜索时没有返回子分类ID,有子模块负责动态查询
                                    CoverImage = String.IsNullOrEmpty(book.book_cover_thumb) ? null : new Uri(book.book_cover_thumb),
                                    Culture = ResourcesEBook.Language_zh_cn,
                                    LicenseType = LicenseType.Authorised,
                                    State = Convert2BookState(book.status),
                                    Title = book.name,
                                    Introduction = book.intro,
                                };

                                w3cBook.AddFormat(BookFormat.TXT);

                                DateTime updatetime = DateTime.MinValue;

                                if (DateTime.TryParse(book.updatetime, out updatetime))
                                {
                                    w3cBook.UpdatedTime = updatetime;
                                }
                                else
                                {
                                    w3cBook.UpdatedTime = DateTime.MinValue;
                                }

                                //把结果添加到list中
                                books.Add(w3cBook);
                            }

                            return true;
                        }
                    }
                    else
                    {
                        total = 0;
                        return false;
                    }
                }
            }
            catch
            {
                total = 0;
                return false;
            }
        }

        /// <summary>
        /// 获得书的下载地址
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override String GetBookContent(string id, BookFormat format)
        {
            //新浪书城没有副本概念
            return String.Format("http://data.3g.sina.com.cn/oem/index.php?wm=PARTNER_ID&ch=book_download&bid={0}", id);
        }
    }
}
