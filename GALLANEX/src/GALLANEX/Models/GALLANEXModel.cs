/*
 * Describes one selectable AI model by its numeric ID and derives everything else from that
 * number: display name, image, header, video, whether it needs the paid tier and whether it counts
 * as male. IDs 0 to 7 each have their own name, image and video. The header switch stops at 5, so
 * IDs 6 and 7 share the default header. ModelAIIntro reuses the image name rather than holding its
 * own.
 */
using System;
using Xamarin.Essentials;

namespace GALLANEX.Models
{
    public class GALLANEXModel
    {
        public int ModelID;
        /// <summary>
        /// Never set in this class, so it stays null unless assigned elsewhere.
        /// </summary>
        public Locale modelLocate;
        public GALLANEXModel(int Id)
        {
            ModelID = Id;

        }
        /// <summary>
        /// IDs 0 to 2 are free, and 3 and above need the paid tier; a negative ID also counts as
        /// free.
        /// </summary>
        public Boolean IsNeedPro {
            get {
                return (ModelID >= 3);
            }
        }
        public Boolean IsMale
        {
            get
            {
                // Even IDs count as male. C# keeps the dividend's sign in %, so -1 % 2 is -1 and
                // reads as not male, while -2 reads as male.
                return (ModelID % 2) == 0;
            }
        }
        public String ModelAIName
        {
            get
            {
                switch (ModelID) {
                    case 0:
                        return "민준";
                    case 1:
                        return "지혜";

                    case 2:
                        return "지훈";
                    case 3:
                        return "서연";

                    case 4:
                        return "Luis";
                    case 5:
                        return "Lucia";
                    case 6:
                        return "Antonio";
                    case 7:
                        return "Isabella";

                    // Any ID outside 0 to 7 gets this fallback name.
                    default:
                        return "Juan";
                }
            }
        }
        public String ModelNameUpperCase
        {
            get
            {
                
                // ToUpper uses the current culture. The Hangul names for IDs 0 to 3 have no letter
                // case, so they come back unchanged.
                return ModelAIName.ToUpper();
            }
        }





        public String ModelAIImage
        {
            get
            {
                switch (ModelID)
                {
                    case 0:
                        return "William.png";
                    case 1:
                        return "Emma.png";

                    case 2:
                        return "Park.png";
                    case 3:
                        return "Lisa.png";

                    case 4:
                        return "Messi.png";
                    case 5:
                        return "Taylor.png";

                    case 6:
                        return "Ronaldo.png";
                    case 7:
                        return "Selena.png";

                    default:
                        return "William.jpg";
                }
            }
        }
        public String ModelAIHeader
        {
            get
            {
                switch (ModelID)
                {
                    case 0:
                        return "WilliamHeader.png";
                    case 1:
                        return "EmmaHeader.png";
                    case 2:
                        return "JamesHeader.png";
                    case 3:
                        return "OliviaHeader.png";
                    case 4:
                        return "JohnHeader.png";
                    case 5:
                        return "AvaHeader.png";
                
      
                    default:
                        return "JamesHeader.png";
                }
            }
        }

        public String  ModelAIVideo
        {
            get
            {
                switch (ModelID)
                {
                    case 0:
                        return "William.mp4";
                    case 1:
                        return "Emma.mp4";

                    case 2:
                        return "Park.mp4";
                    case 3:
                        return "Lisa.mp4";

                    case 4:
                        return "Messi.mp4";
                    case 5:
                        return "Taylor.mp4";

                    case 6:
                        return "Ronaldo480.mp4";
                    case 7:
                        return "Selena480.mp4";

                    default:
                        return "William.mp4";
                }
            }
        }

        public String ModelAIIntro
        {
            get
            {
                return ModelAIImage;
            }
        }

    }
}
