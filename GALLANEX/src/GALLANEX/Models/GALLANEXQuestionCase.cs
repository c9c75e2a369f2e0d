/*
 * A dialogue case from the server. CaseId keys both the fetched and the saved learned
 * dictionaries.
 */
using System;

namespace GALLANEX.Models
{
    public class GALLANEXQuestionCase
    {
        public Int32 CaseId;
        public String CaseDescription { get; set; }
        public String Image;
        public String User1;
        public String User2;
        public String User1Content;
        public String User2Content;
        public Int32 NumberLearn { get; set; }
    }
}
