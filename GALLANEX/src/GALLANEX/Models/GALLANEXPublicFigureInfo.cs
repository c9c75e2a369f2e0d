/*
 * Holds one public figure's name, profile link and image, plus a flag that defaults to false and
 * is overwritten by the constructor argument.
 */
using System;

namespace GALLANEX.Models
{
    public class GALLANEXPublicFigureInfo
    {
        public String name { get; set; }
        public String profileLink { get; set; }
        public String image { get; set; }
        public Boolean isPreAnalytic = false;
        public GALLANEXPublicFigureInfo(String Name, String ProfileLink, String Image, Boolean IsPreAnalytic)
        {
            name = Name;
            profileLink = ProfileLink;
            image = Image;
            isPreAnalytic = IsPreAnalytic;

        }
    }
}
