/*
 * A plain record for one listed app: name, link, image, description and package name. All are
 * assigned by the constructor and stay writable afterwards through public setters.
 */
using System;

namespace GALLANEX.Models
{
    public class GALLANEXOurAppInfo
    {
        public String Name { get; set; }
        public String Url { get; set; }
        public String Image { get; set; }
        public String Description { get; set; }
        public String PakageName { get; set; }
        public GALLANEXOurAppInfo( String name, String url, String image, String description, String pakageName)
        {
            Name = name; Url = url; Image = image; Description = description; PakageName = pakageName;
        }
    }
}
