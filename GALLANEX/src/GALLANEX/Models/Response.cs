/*
 * Deserialisation target whose lowercase property names match the reply's JSON keys; each choice
 * carries either a text field or a message with role and content.
 */
using System;
using System.Collections.Generic;

namespace GALLANEX.Models
{
    // Body of an OpenAI-style completion or chat completion.
    public class Response
    {
        public List<Choice> choices { get; set; }

        public class Choice
        {
            public String text { get; set; }
            public Message message { get; set; }
        }

        public class Message
        {
            public String role { get; set; }
            public String content { get; set; }
        }
    }
}
