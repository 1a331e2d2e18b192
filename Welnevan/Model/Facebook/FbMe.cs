/*
 * Plain data classes shaped like Facebook Graph API JSON. They cover the current user, friends,
 * profile pictures, paging cursors and app requests. The GraphFields attribute lists the fields to
 * request for a type.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Facebook
{
    /// <summary>
    /// GraphFieldsAttribute.GetValue&lt;FbMe&gt;() returns these two field strings.
    /// </summary>
    [GraphFields("name", "picture.type(large)")]
    public class FbMe
    {
        public string id;
        public string name;
        /// <summary>
        /// Created up front, so picture.data.url can be read without null checks unless the object
        /// is replaced.
        /// </summary>
        public FbPicture picture = new FbPicture();
    }
    [GraphFields("name", "picture.type(large)")]
    public class FbFriend
    {
        public string id;
        public string name;
        public FbPicture picture = new FbPicture();
    }


    public class FbPicture
    {
        public FbPictureData data = new FbPictureData();
    }

    public class FbPictureData
    {
        public string url;
    }

    /// <summary>
    /// The constraint allows subclasses of FbFriend with extra fields as the element type.
    /// </summary>
    public class FbFriends<T> where T : FbFriend
    {
        public List<T> data;
        public FbPaging paging;
    }

    public class FbPaging
    {
        /// <summary>
        /// Next holds the following page, while cursors mark the edges of the current page.
        /// </summary>
        public string next;
        public FbCursors cursors;
    }

    public class FbCursors
    {
        public string after;
        public string before;
    }

    public class FbRequests
    {
        public List<FbRequest> data;
        public FbPaging paging;
    }

    public class FbRequest
    {
        public string created_time;
        public string data;
        public string message;
        public FbRequestUser from;
        public FbRequestUser to;
        public string id;
    }

    public class FbRequestUser
    {
        public string name;
        public string id;
    }
}
