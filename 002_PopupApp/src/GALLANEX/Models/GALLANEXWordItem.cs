using System;
using System.Collections.Generic;

namespace GALLANEX.Models
{
    public class GALLANEXWordItem
    {
        public Int32 Id;
        public String Word;
        public String Phonetic;
        public String Meaning;
        public String Image;

        // Words practised today, by word; the chat prompt asks about them.
        public static Dictionary<String, GALLANEXWordItem> ListWordLearnToday = new Dictionary<String, GALLANEXWordItem>();
    }
}
