/*
 * Plain data holders. The first is a set of settings whose public fields Json.NET matches to the
 * server reply by name. The second is a store price for display, built by
 * GALLANEXConfigure.GetSubscriptionPriceAsync. A field missing from a reply keeps its prior value.
 */
using System;
using System.Collections.Generic;

namespace GALLANEX.Models
{
    // Remote configuration, loaded from the server by GALLANEXConfigure.LoadConfigureExtraction.
    public class GALLANEXExtraction
    {
        public String ChatGPTKey;
        public String ChatGPTMaxToken;
        public String ModelChoose;
        public String chatGPTLink;
        public String IdCommentBox;
        public String ClassOfChatItem;
        public String sendButtonId;
        public String loginPageDetex;
        public String DauHieuHetCauTraLoi2;
        public String NoiDungCanPhaiXoa;
        public String NoiDungCanPhaiXoa2;
        public String ScriptClickXoaCaiHoi2CauTraLoi;
        public String ENGLISH_SHARELINK;
        public String SampleSharePostClip;
        public String SampleSharePostImage;
        public Int32 MAX_DEVIDE_BY_2;
        /// <summary>
        /// Starts empty. Each load replaces it with the server's list.
        /// </summary>
        public List<GALLANEXOurAppInfo> listOurApp { get; set; } = new List<GALLANEXOurAppInfo>();
    }

    // Price of a subscription, as the store shows it.
    public class GALLANEXProductInfo
    {
        public String ProductId;
        public String LocalizedPrice;
    }
}
