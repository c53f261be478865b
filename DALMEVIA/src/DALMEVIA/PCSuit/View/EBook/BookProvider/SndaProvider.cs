/*
 * Fetches e-book listings for one source from a cloud market API and turns them into the app's
 * Book and Category models. Each query method builds a JSON-like request string with a type field
 * and paging values, then calls CloudApi.CallCloudAPI. A reply is accepted only when code is 1 and
 * data is present; data is then deserialized into private reply classes and converted books are
 * appended to the caller's list. GetCategories fills the inherited Categories map, and Categorize
 * reads that map to set each book's Category, so categories should be loaded before browsing by
 * category. Failures come back as a false return, except GetBookContent, which always throws.
 */
using System;
using System.Collections.Generic;
using CoreUtils.Cloud;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.View.EBook.Model;

namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    /// <summary>
    /// Implements the BaseProvider contract for this source. Every remote call goes to the same
    /// API_MARKET_BOOK endpoint, and only the type field of the request picks the operation.
    /// </summary>
    public class SndaProvider : BaseProvider
    {
        
        /// <summary>
        /// The status text is matched exactly against the resource strings. Anything else,
        /// including null, maps to Unknown.
        /// </summary>
        private BookState Convert2BookState(string status)
        {
            // Plain string equality is used, so a status that differs from the resource text in
            // case or spacing falls through to Unknown.
            if (status == DALMEVIA.PCSuit.Properties.ResourcesEBook.SndaBookState_Updating)
            {
                return BookState.Updating;
            }
            else if (status == DALMEVIA.PCSuit.Properties.ResourcesEBook.SndaBookState_Finished)
            {
                return BookState.Completed;
            }
            else
            {
                return BookState.Unknown;
            }
        }

        /// <summary>
        /// The id and display name come from the EBook resource strings, not from any server reply.
        /// </summary>
        public override string ProviderId
        {
            get { return DALMEVIA.PCSuit.Properties.ResourcesEBook.SndaProviderId; }
        }
        public override string ProviderName
        {
            get { return DALMEVIA.PCSuit.Properties.ResourcesEBook.SndaProviderName; }
        }

        public override bool GetBookMetadata(string id, ref Book book)
        {
            // The id is appended without quotes, so an id of 123 produces the request text
            // {type:book,provider:snda,bookid:123}.
            CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, @"{type:book,provider:snda,bookid:" + id+ "}");
            // Success here only means the call returned code 1 with data; the book argument is
            // left unchanged.
            if (data != null && data.code == 1 && data.data != null)
            {
                try
                {
                    return true;
                }
                catch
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
        /// Shape of the categories reply; Newtonsoft.Json fills these public fields by matching
        /// JSON property names.
        /// </summary>
        private class SndaCategories
        {
            public List<SndaCategory> categories;
            public string provider;
        }

        private class SndaCategory
        {
            public string id;
            public string name;
        }

        /// <summary>
        /// With category "7", page 2 and pageSize 20, the request reads
        /// {type:listcategory,provider:snda,category:"7",page:2,pagesize:20}.
        /// </summary>
        public override bool Categorize(string category, ref List<Book> books, int page, int pageSize, out int total)
        {
            // The request is built by string concatenation, and only category is quoted. Page and
            // pageSize are sent as plain numbers.
            CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, @"{type:listcategory,provider:snda,category:""" + category + @""",page:" + page.ToString() + @",pagesize:" + pageSize.ToString() + "}");
            // total is filled from the response when it parses, and is 0 otherwise.
            total = 0;
            if (data != null && data.code == 1 && data.data != null)
            {
                try
                {
                    // An exception anywhere in this block returns false. Books added before the
                    // failure stay in the caller's list.
                    SndaBooks sndaBooks = JsonConvert.DeserializeObject<SndaBooks>(data.data.ToString());
                    // total is assigned before any book is converted, so if a later book throws,
                    // the method returns false while total already holds the reported count.
                    total = sndaBooks.totalBooks;
                    // If the reply has no books array, this foreach throws, and the catch turns
                    // that into false.
                    foreach (SndaBook book in sndaBooks.books)
                    {
                        // Category is looked up in the Categories map under the requested id,
                        // which GetCategories fills. A cover string that is not a valid absolute
                        // URI makes new Uri throw, which ends the loop through the catch.
                        Book b = new Book()
                        {
                            Author = book.author,
                            BookId = book.id,
                            Category = Categories[category],
                            CoverImage = String.IsNullOrEmpty(book.cover) ? null : new Uri(book.cover),
                            Culture = DALMEVIA.PCSuit.Properties.ResourcesEBook.Language_zh_cn,
                            LicenseType = LicenseType.Authorised,
                            State = Convert2BookState(book.status),
                            Title = book.name
                        };
                        // Every book from this source is offered as TXT only.
                        b.AddFormat(BookFormat.TXT);
                        // Books are appended, so the caller's list keeps whatever it held before
                        // the call.
                        books.Add(b);
                    }
                    // True means the reply parsed and every book converted; an empty books array
                    // also returns true.
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                total = 0;
                return false;
            }
        }

        public override bool  GetCategories(ref List<Category> categories)
        {
            // Categories come back in a single call with no paging.
            CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, @"{type:categories,provider:snda}");
            if (data != null && data.code == 1 && data.data != null)
            {
                try
                {
                    // If the reply has no categories array, the foreach throws and the method
                    // returns false with nothing added.
                    SndaCategories sndaCategories = JsonConvert.DeserializeObject<SndaCategories>(data.data.ToString());
                    foreach (SndaCategory c in sndaCategories.categories)
                    {
                        // Entries are written into Categories keyed by id and added to the passed
                        // list. A repeated id replaces the earlier entry in Categories.
                        Category cat = new Category() { CategoryId = c.id, Title = c.name };
                        Categories[c.id] = cat;
                        categories.Add(cat);
                    }
                    return true;
                }
                catch(Exception)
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
        /// One book in a list reply; status holds the server's text, which Convert2BookState maps
        /// to a BookState.
        /// </summary>
        private class SndaBook
        {
            public string author;
            public string cover;
            public string id;
            public string name;
            public string status;
        }

        /// <summary>
        /// Paged list reply shared by the listcategory, search, ranklist and recommend calls.
        /// totalBooks feeds the total out parameter in the methods that read it.
        /// </summary>
        private class SndaBooks
        {
            public List<SndaBook> books;
            public int bookPerPage;
            public int currPage;
            public int totalBooks;
            public int totalPages;
        }

        /// <summary>
        /// query.Keyword is read outside the try, so a null query throws before any request is
        /// sent.
        /// </summary>
        public override bool Search(Query query, ref List<Book> books, int page, int pageSize, out int total)
        {
            // The keyword is inserted between quotes without escaping.
            CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, @"{type:search,provider:snda,keyword:""" + query.Keyword + @""",page:" + page.ToString() + @",pagesize:" + pageSize.ToString() + "}");
            if (data != null && data.code == 1 && data.data != null)
            {
                try
                {
                    SndaBooks sndaBooks = JsonConvert.DeserializeObject<SndaBooks>(data.data.ToString());
                    foreach (SndaBook book in sndaBooks.books)
                    {
                        Book b = new Book()
                        {
                            Author = book.author,
                            BookId = book.id,
                            Category = null,
                            CoverImage = String.IsNullOrEmpty(book.cover) ? null : new Uri(book.cover),
                            Culture = DALMEVIA.PCSuit.Properties.ResourcesEBook.Language_zh_cn,
                            LicenseType = LicenseType.Authorised,
                            State = Convert2BookState(book.status),
                            Title = book.name
                        };
                        b.AddFormat(BookFormat.TXT);
                        books.Add(b);
                    }
                    // Here total is set only after every book has converted, and the catch resets
                    // it to 0, so a failed parse never reports a count.
                    total = sndaBooks.totalBooks;
                    return true;
                }
                catch
                {
                    total = 0;
                    return false;
                }
            }
            else
            {
                total = 0;
                return false;
            }
        }

        public override bool Rank(ref List<Book> books, RankAttribute rankAttribute, RankPeriod rankPeriod, int page, int pageSize, out int total)
        {
            // rankAttribute and rankPeriod are not part of the request, so every ranking call asks
            // for the same list.
            CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, @"{type:ranklist,provider:snda,page:" + page.ToString() + @",pagesize:" + pageSize.ToString() + "}");
            total = 0;
            if (data != null && data.code == 1 && data.data != null)
            {
                try
                {
                    SndaBooks sndaBooks = JsonConvert.DeserializeObject<SndaBooks>(data.data.ToString());
                    // As in Categorize, total is set before conversion. A failure inside the loop
                    // returns false, and total keeps the count the reply reported.
                    total = sndaBooks.totalBooks;
                    foreach (SndaBook book in sndaBooks.books)
                    {
                        Book b = new Book()
                        {
                            Author = book.author,
                            BookId = book.id,
                            Category = null,
                            CoverImage = String.IsNullOrEmpty(book.cover) ? null : new Uri(book.cover),
                            Culture = DALMEVIA.PCSuit.Properties.ResourcesEBook.Language_zh_cn,
                            LicenseType = LicenseType.Authorised,
                            State = Convert2BookState(book.status),
                            Title = book.name
                        };
                        b.AddFormat(BookFormat.TXT);
                        books.Add(b);
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public override bool Recommend(ref List<Model.Book> books, Guid user,int page, int pageSize, out int total)
        {
            // The user Guid is not sent; only page and pageSize are.
            CloudReturnData data = CloudApi.CallCloudAPI(CloudApi.API_MARKET_BOOK, false, @"{type:recommend,provider:snda,page:" + page.ToString() + @",pagesize:" + pageSize.ToString() + "}");
            // total is set to 0 here and is not read from the reply, so callers get 0 even when
            // books are returned.
            total = 0;
            if (data != null && data.code == 1 && data.data != null)
            {
                try
                {
                    SndaBooks sndaBooks = JsonConvert.DeserializeObject<SndaBooks>(data.data.ToString());
                    foreach (SndaBook book in sndaBooks.books)
                    {
                        Book b = new Book()
                        {
                            Author = book.author,
                            BookId = book.id,
                            Category = null,
                            CoverImage = String.IsNullOrEmpty(book.cover) ? null : new Uri(book.cover),
                            Culture = DALMEVIA.PCSuit.Properties.ResourcesEBook.Language_zh_cn,
                            LicenseType = LicenseType.Authorised,
                            State = Convert2BookState(book.status),
                            Title = book.name
                        };
                        b.AddFormat(BookFormat.TXT);
                        books.Add(b);
                    }
                    // An empty books array still returns true with nothing added to the list.
                    return true;
                }
                catch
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
        /// This source does not serve book content, so any call throws.
        /// </summary>
        public override string GetBookContent(string id, BookFormat format)
        {
            throw new NotSupportedException();
        }
    }
}
