using System;
using System.Collections.Generic;

namespace GALLANEX.Models
{
    public class GALLANEXWordItem
    {
        public Int32 Id { get; set; }
        public String Word { get; set; }
        public String Phonetic { get; set; }
        public String Meaning { get; set; }
        public String Image { get; set; }

        // Words practised today, by word; the chat prompt asks about them.
        public static Dictionary<String, GALLANEXWordItem> ListWordLearnToday = new Dictionary<String, GALLANEXWordItem>();
    }
}
