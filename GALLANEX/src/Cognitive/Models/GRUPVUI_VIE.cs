/*
 * Holds fixed sets of Vietnamese chat-assistant phrases as public list fields on a plain class
 * with no methods. Each pre-filled list gathers interchangeable wordings for one situation:
 * inviting another question, announcing a reply in verse, asking the user to wait, reporting that
 * no answer could be produced, apologising for ads while suggesting an upgrade, and apologising
 * with a poem. Five further lists start empty of any instance. Every field initializer runs per
 * object, so each GRUPVUI_VIE gets its own mutable lists and nothing is shared between instances.
 */
using System.Web.Services;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Cognitive.Models
{
   /// <summary>
   /// Only state, no behaviour. The lists are public fields rather than properties, so any holder
   /// of an instance can replace a list or add and remove entries, and later readers of that same
   /// instance see the change.
   /// </summary>
   public class GRUPVUI_VIE
    {
        
        /// <summary>
        /// These five fields have no initializer, so they are null on every new instance until
        /// assigned. Calling Count or indexing one before that throws NullReferenceException,
        /// unlike the six pre-filled lists below.
        /// </summary>
        public List<string>  ListVui1_VIE, ListVui2_VIE, ListVui3_VIE,ListVui4_VIE, ListVui5_VIE;


        /// <summary>
        /// Twenty wordings that invite the user to ask something more, so Count is 20 and valid
        /// indexes run 0 through 19. For example, a random index from 0 up to but not including
        /// Count stays in range even after entries are added or removed.
        /// </summary>
        public List<string> ListHOITHEM = new List<string>() {
"Còn điều gì khác bạn muốn khai thác từ cái não siêu to khổng lồ này?",
"Đã sẵn sàng cho màn đấu trí tiếp theo chưa nào?",
"Có câu đố nào khác muốn thử tài tôi không?",
"Bạn còn muốn hỏi gì nữa hay để tôi đi nạp năng lượng đã?",
"Bây giờ là lúc bạn có thể hỏi tôi bất cứ điều gì, kể cả công thức nấu ăn!",
"Có thắc mắc nào khác để tôi làm sáng tỏ không?",
"Tiếp tục cuộc vui? Hãy ném cho tôi một câu hỏi nữa đi!",
"Tôi đây rảnh rỗi lắm, đừng ngại ngần gì mà không hỏi!",
"Có gì băn khoăn trong đầu không? Đưa ra đây xem nào!",
"Có gì muốn hỏi nữa không? Tôi sẽ rặn câu trả lời thật hay cho.",
"Đố bạn hỏi câu mà tôi không trả lời được!",
"Tôi đang trong trạng thái siêu thông minh, thử thách tôi đi!",
"Câu hỏi tiếp theo của bạn sẽ là gì?",
"Bạn còn dám hỏi gì nữa không?",
"Nếu bạn còn thắc mắc, đừng ngần ngại, tôi đây sẵn sàng!",
"Bạn muốn tôi tư vấn điều gì? Kể cả chuyện tình yêu.",
"Có muốn tiếp tục trò chơi 'hỏi đáp' này không? Tôi còn nhiều câu trả lời lắm đây!",
"Hãy hỏi đi, đừng ngại! Tôi không cắn đâu.",
"Bạn còn điều gì muốn khám phá không?",
"Câu hỏi tiếp theo của bạn là gì? Quẳng cho tôi!",
        };



        /// <summary>
        /// Twenty wordings announcing that the reply will be a poem; each entry ends with a colon.
        /// Count is 20, indexes 0 to 19, the same size as the list above, though nothing links the
        /// two by index.
        /// </summary>
        public List<string> ListTRALOITHO = new List<string>() {
"Lời hồi đáp của tôi sẽ là một bài thơ dành cho bạn:",
"Tôi sẽ đáp lại bạn qua những vần thơ:",
"Cho phép tôi phản hồi bằng cách sáng tác một bài thơ:",
"Hãy nghe tôi đáp lời bạn qua một bài thơ:",
"Lời hồi đáp của tôi cho bạn sẽ được thể hiện qua thơ:",
"Tôi sẽ dùng thơ đáp lời bạn:",
"Một bài thơ sẽ là cách tôi đáp lời bạn:",
"Hãy để thơ ca là ngôn ngữ đáp lời của tôi:",
"Câu nói của bạn sẽ được tôi đáp bằng thơ:",
"Tôi sẽ dùng vần điệu của thơ để nói lên suy nghĩ:",
"Giờ tôi sẽ đáp lời băng thơ, chuẩn bị tâm hồn lắng nghe từng câu chữ bay bổng:",
"Hãy để lời đáp bằng thơ của tôi làm bạn mê mẩn, chuẩn bị tinh thần nhé:",
"Tôi sẽ đáp lời bạn bằng bài thơ thật mộng mơ:",
"Xin đáp lời bạn bằng thơ:",
"Tôi sẽ đáp lời bạn bằng thơ để đưa bạn vào thế giới mộng mơ:",
"Đáp lời bạn sẽ là một bài thơ đầy màu sắc:",
"Sẵn sàng cho một chút mơ mộng? Lời hồi đáp của tôi sẽ đưa bạn vào thế giới thơ:",
"Kéo ghế lại gần, chuẩn bị nghe tôi đáp lời bằng những vần thơ ngọt ngào nào:",
"Tôi sẽ đáp lời bạn qua thơ, nơi mà mỗi từ ngữ như một nốt nhạc vui tai:",
"Tôi xin làm một bài thơ vu vơ để đáp lời bạn:",
        };

        /// <summary>
        /// Ten wordings asking the user to wait while an answer is prepared, indexes 0 to 9. The
        /// first entry uses escaped double quotes, so the stored string contains literal quote
        /// characters around the quoted phrase.
        /// </summary>
        public List<string> ListCHOTRALOI = new List<string>() {
 "Chờ xíu, tôi đang \"vắt não\" cho câu trả lời của bạn đây!",
 "Đợi chút nhé, câu trả lời của bạn đang trong quá trình lên men.",
 "Câu trả lời đang được ép ra, bạn chờ một chút!",
 "Chờ chút... Tôi đang rặn câu trả lời... Sắp ra rồi",
 "Chờ chút, tôi đang trong phòng thí nghiệm tạo ra câu trả lời cho bạn.",
 "Câu trả lời đang được nướng, chờ lấy ra một chút nhé!",
 "Đợi một tẹo, câu trả lời đang được thổi phồng!",
 "Đang lọc câu trả lời ra khỏi hệ thống, xin bạn chờ tí.",
 "Chờ một lát, tôi đang cố gắng đánh bắt câu trả lời trong đại dương suy nghĩ đây.",
 "Câu trả lời của bạn đang trên đường đến, đang bị tắc ở ngã tư nào đấy.",
        };



        /// <summary>
        /// Ten wordings telling the user the answer could not be produced and suggesting another
        /// question, indexes 0 to 9. The trailing comma after the last entry and the blank lines
        /// are allowed by C# collection initializers and add no elements.
        /// </summary>
        public List<string> ListKHONGTRALOIDUOC = new List<string>() {
"Oops! Bộ não nhân tạo của tôi vừa trượt chân một cái, hỏi cái khác đi, tôi sẽ chạy lại chương trình xem sao!",
"Trời ơi, câu hỏi của bạn làm tôi lú lẫn rồi! Thử cái khác xem nào, biết đâu tôi tỉnh táo hơn!",
"Lỗi rồi! Hệ thống tôi đang bảo trì nhanh như làm mì gói, bạn đổi câu hỏi khác nhé!",
"Tôi đang bị cúm não tạm thời, bạn thử câu hỏi mới đi, để tôi khởi động lại bộ nhớ.",
"Ui, câu đó làm tôi mất tập trung mất rồi! Bạn cho tôi câu khác, tôi hứa sẽ nghiêm túc hơn.",
"Rất tiếc, trí thông minh của tôi vừa hết pin, cho tôi câu khác tôi sẽ nạp năng lượng và trả lời ngay.",
"Câu hỏi của bạn làm tôi sập nguồn rồi, đưa tôi cái dễ thở hơn đi nào!",
"Có lỗi xảy ra vui lòng hỏi lại tôi điều gì khác. Tôi sẽ ráng rặn ra câu trả lời cho bạn",
"Câu đó khiến tôi hoa mắt, đổi gió bằng câu khác xem sao, tôi sẽ trả lời nhanh hơn cơn gió!",
"Ồ, không lấy được dữ liệu cho câu hỏi đó. Bạn có thể thử với một câu khác không? Chắc chắn lần này tôi sẽ vận hành trơn tru hơn!",


        };

        /// <summary>
        /// Fifteen wordings that apologise or give thanks for showing an advertisement and point to
        /// upgrading as the way to avoid it, indexes 0 to 14. As with the other lists, the trailing
        /// comma adds no empty entry, so Count stays 15.
        /// </summary>
        public List<string> ListXEMQUANGCAO = new List<string>() {
"SORRY! Nhưng quảng cáo để cho ứng dụng này không bị 'đói'. Hoặc nếu không muốn gặp chuyện bất ngờ, nâng cấp lên cho nó mượt!",
"Sorry vì tôi đã phải chiếu quảng cáo kiếm sữa. Không thích thì nâng cấp cho êm nhé!",
"Xin lỗi bạn đã làm phiền vì quảng cáo! Nếu cảm thấy quảng cáo là kẻ thù, thì hãy chọn nâng cấp!",
"Xin lỗi nhưng tôi phải quảng cáo để kiếm sữa nuôi con ! Còn không, bạn chi một chút để 'đuổi' quảng cáo đi cho rảnh nhé!",
"Xin lỗi phải hiển thị quảng cáo giúp tôi đóng góp vào quỹ 'sống sót' của ứng dụng này! Hoặc là thêm chút đỉnh để không ai làm phiền bạn nữa nha.",
"Chịu khó xem quảng cáo để giúp app này không 'lên bờ xuống ruộng' nha. Không thì nâng cấp để yên bình không phiền nữa nè!",
"Chịu khó xem quảng cáo để ứng dụng không 'chết đói' bạn nhé! Hoặc là chiếc chìa khóa nâng cấp sẽ giúp bạn trốn thoát.",
"Một vài giây quảng cáo nhưng sẽ giúp ứng dụng này không bị 'sập tiệm', bạn ơi! Nếu ghét gián đoạn, nâng cấp là xong.",
"Sorry bạn nha! Quảng cáo là để nuôi app này sống sót qua ngày, hoặc bạn bỏ chút xíu để không bị quảng cáo làm phiền.",
"Quảng cáo là cách tôi 'nuôi' ứng dụng này khỏe mạnh! Hoặc bạn có thể lựa chọn nâng cấp để không ai bảo ai.",
"Bạn chịu khó xem quảng cáo và giúp ứng dụng này không 'xỉu' nha. Nâng cấp là bạn sẽ 'thoát xác' đấy!",
"Bằng cách xem quảng cáo bạn đã giữ app này không 'đuối sức'! Hoặc nâng cấp để tránh phiền phức, bạn nhé!",
"Cám ơn bạn nhiều nhiều vì đã xem quảng cáo! Không thì nâng cấp để ẩn mình nha.",
"Cám ơn đã xem quảng cáo để ứng dụng này không 'kêu cứu'! Nếu muốn yên tĩnh, thì nâng cấp là khỏi lo.",
"Cảm ơn bạn đã xem quảng cáo để ứng dụng này không 'ngã gục'! Hoặc là nâng cấp để không ai làm phiền mình nè.",


        };
        /// <summary>
        /// Fifteen apologies blaming a joking manner and offering a poem in return, each ending
        /// with a colon, indexes 0 to 14. It is the last list in the class and, like the others, is
        /// created fresh for each instance.
        /// </summary>
        public List<string> ListXINLOIDENBANGTHO = new List<string>() {
"Bạn tha lỗi cho tôi, một người hay đùa này nhé? Đền bù, tặng bạn một bài thơ, vần điệu cực đỉnh:",
"Tính tôi hài hước mà. Bù lại, thơ hay sẵn sàng, xin mời thưởng thức:",
"Nếu lỗi lầm nào từ tôi, xin được khoan dung. Giờ thơ tặng bạn đây, nghe xem có vui không nha:",
"Tính tôi vốn đùa vui, mong bạn bỏ qua mọi sai sót. Đền bù, tặng bạn ngay một bài thơ, hy vọng bạn sẽ thích:",
"Tôi đùa quá trớn, làm lỗi lầm rồi! Nhưng không sao, có bài thơ đây, hy vọng sẽ làm bạn mỉm cười:",
"Lỗi là do tôi hay đùa, bạn tha thứ nhé! Để xoa dịu, tặng bạn một bài thơ, đọc xong là quên lỗi liền:",
"Tôi có vẻ đùa quá đà rồi. Mong bạn không giận, đây bài thơ tặng bạn, thơ hay không đỡ nổi:",
"Nếu có chút sai sót, xin hãy tha thứ cho tính đùa của tôi. Còn giờ, mời bạn thưởng thức bài thơ đền bù này:",
"Lỗi tại tôi, tôi hay đùa mà! Để chuộc lỗi, tôi xin tặng bạn một bài thơ, chấp nhận là hòa giải nhé:",
"Hay đùa một chút, sai sót một tí, xin bạn bỏ qua. Và để làm lành, tôi có một bài thơ cho bạn đây:",
"Xin lỗi vì đã đùa quá lố, nếu làm bạn không vui. Giờ để chuộc lỗi, tôi dành tặng bạn bài thơ này:",
"Nếu có sai sót gì, xin bạn cứ đổ lỗi cho tính cách hài hước của tôi. Để bù đắp, nhận lấy bài thơ này nhé:",
"Tôi thường đùa, và lần này có vẻ đã đùa quá trớn. Đền bù, tặng bạn bài thơ, hy vọng sẽ làm hài lòng:",
"Nếu tôi đùa mà làm bạn buồn, xin lỗi nhé! Để làm hòa, tôi có một bài thơ, hy vọng sẽ làm bạn vui hơn:",
"Nếu vô tình làm sai do tính đùa của tôi, mong bạn tha thứ. Để bù đắp, tôi gửi bạn một bài thơ, nghe thử xem có làm tình ủa lộn làm lành được không:",
        };



    }




}
