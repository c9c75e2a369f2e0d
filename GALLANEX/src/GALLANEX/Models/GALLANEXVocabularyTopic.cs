/*
 * Holds one vocabulary topic's numeric id, display name and image.
 */
using System;

namespace GALLANEX.Models
{
    public class GALLANEXVocabularyTopic
    {
        public Int32 TopicId { get; set; }
        public String Name { get; set; }
        public String Image { get; set; }
    }
}
