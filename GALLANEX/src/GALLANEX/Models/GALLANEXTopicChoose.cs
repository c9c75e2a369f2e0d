using System;

namespace GALLANEX.Models
{
    // The numeric value is the key of the topic's content on the server.
    public enum GALLANEXTopicChoose
    {
        Family,
        FreeTopic,
        LoveAndMarriage,
        SocialMedia,
        BasicWord,
        BasicPhrases,
        Culture,
        Fashion,
        Food,
        Health,
        Hobbies,
        Music,
        Politics,
        Shopping,
        Technology,
        Transportation,
        Travel,
        Weather,
        Work
    }
}
