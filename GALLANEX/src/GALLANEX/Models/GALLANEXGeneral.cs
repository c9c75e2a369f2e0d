/*
 * Picks the prize for one spin of a lucky wheel and maps that prize to the clip and image the view
 * plays. startRunLuckyWheel first honours a one-time lucky-user flag in GALLANEXConfigure. It then
 * chooses outcome odds from the caller's current points, using the remainder after dividing by
 * 400000 to pick a band. Each band draws from a single static Random, and the returned
 * GALLANEXGeneral exposes the prize through PointNumber, UrlClip and UrlImage.
 */
using System;

namespace GALLANEX.Models
{
    public class GALLANEXPublicFigureInfo2
    {
        public String name { get; set; }
        public String profileLink { get; set; }
        public String image { get; set; }
        public Boolean isPreAnalytic = false;
        public GALLANEXPublicFigureInfo2(String Name, String ProfileLink, String Image, Boolean IsPreAnalytic)
        {
            name = Name;
            profileLink = ProfileLink;
            image = Image;
            isPreAnalytic = IsPreAnalytic;
        }
    }
    public class GALLANEXGeneral
    {
        public GALLANEXLuckyPoint PointNumber { get; set; }

        /// <summary>
        /// Returns the same coin animation whatever PointNumber holds.
        /// </summary>
        public String UrlImage {
            get {
                return getURLImage();
            }
        }




        public String UrlClip
        {
            get
            {
                return getUrlClip();
            }
        }






        private String getURLImage()
        {
            return "Coin1.gif";
        }


        /// <summary>
        /// Every prize except _1DoLa has its own clip. _1DoLa, and any value outside the listed
        /// cases, falls through to the 1-point clip.
        /// </summary>
        private String getUrlClip()
        {
            switch (PointNumber)
            {
                case GALLANEXLuckyPoint._1Points:
                    return "GetPoints1.mp4";
                
                case GALLANEXLuckyPoint._5Points:
                    return "GetPoints5.mp4";

                case GALLANEXLuckyPoint._9Points:
                    return "GetPoints9.mp4";
                case GALLANEXLuckyPoint._50Points:
                    return "GetPoints50.mp4";
                case GALLANEXLuckyPoint._99Points:
                    return "GetPoints99.mp4";

                case GALLANEXLuckyPoint._200Points:
                    return "GetPoints200.mp4";
                case GALLANEXLuckyPoint._500Points:
                    return "GetPoints500.mp4";
                case GALLANEXLuckyPoint._999Points:
                    return "GetPoints999.mp4";
                case GALLANEXLuckyPoint._5000Points:
                    return "GetPoints5000.mp4";
                case GALLANEXLuckyPoint._9999Points:
                    return "GetPoints9999.mp4";
                case GALLANEXLuckyPoint.Devideby2:
                    return "GetPointsDevideby2.mp4";
                case GALLANEXLuckyPoint.Double:
                    return "GetPointsDouble.mp4";
            }

            return "GetPoints1.mp4";
        }





        public GALLANEXGeneral(GALLANEXLuckyPoint point)
        {
            this.PointNumber = point;
        }



        /// <summary>
        /// Seeded once from the clock when the type is first used and shared by every spin, so
        /// consecutive calls continue one random sequence rather than restarting it.
        /// </summary>
        private static System.Random rand = new System.Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// currentPoint chooses the band. numberAlreadyDivided counts earlier halvings and matters
        /// only in the top band, and only when IsNotAllowOver is false. Every path ends in a
        /// return: the final unconditional block catches whatever the earlier checks pass on.
        /// </summary>
        public static GALLANEXGeneral startRunLuckyWheel(Int32 currentPoint, Int32 numberAlreadyDivided, Boolean IsNotAllowOver = true)
        {

            // One-shot: the flag is cleared and the receipt flag is set before returning, so the
            // next call skips this branch and uses the point bands.
            if (GALLANEXConfigure.IsThisUserLucky == 1)
            {
                GALLANEXConfigure.IsThisUserLucky = 0;
                GALLANEXConfigure.IsAlreadyReceiveLuckyUser = true;

                return new GALLANEXGeneral (GALLANEXLuckyPoint._1DoLa);
            }





            // Any total below 5500, negatives included, gets only large prizes: 5000 points two
            // times in three, 9999 points one time in three.
            if (currentPoint < 5500)
            {




                switch (rand.Next(3))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._9999Points);
                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                }
            }
            



            // Reached only when currentPoint is 5500 or more, so the remainder lies in 0 to 399999
            // and the bands repeat every 400000 points. For example, 610000 gives 210000 (the top
            // band), and 405000 gives 5000 (the last block).
            var extraction = currentPoint % 400000;



            if (extraction > 205000)
            {
                
                // With the default IsNotAllowOver = true this branch always halves. The draw below
                // is reached only when the flag is false and numberAlreadyDivided is above
                // MAX_DEVIDE_BY_2.
                if(IsNotAllowOver || numberAlreadyDivided <= GALLANEXConfigure.Extraction.MAX_DEVIDE_BY_2)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint.Devideby2);
                }
                switch (rand.Next(8))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._1Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5Points);
                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._9Points);
                    case 3:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._50Points);
                    case 4:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._99Points);
                    case 5:
                        // Draw 5 leaves the switch without returning. Since extraction is also
                        // above 180000, control continues into the next band and draws again
                        // there.
                        break;
                    case 6:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 7:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._999Points);




                }
            }




            // Covers 180001 to 205000, plus draws passed on from the band above. One spin in five
            // halves the points; otherwise the eight tiers from 1 to 999 points are equally
            // likely. The default case is unreachable because Next(8) returns 0 to 7.
            if (extraction > 180000)
            {
                if(rand.Next(5)== 0)
                {                    return new GALLANEXGeneral(GALLANEXLuckyPoint.Devideby2);
                }




                switch (rand.Next(8))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._1Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5Points);
                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._9Points);
                    case 3:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._50Points);
                    case 4:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._99Points);
                    case 5:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                    case 6:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 7:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._999Points);
                    default:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                }
            }

            // Covers 120001 to 180000. 9999 and 5000 points each have a 1 in 50 chance, and the
            // remaining 48 in 50 split evenly over the eight tiers from 1 to 999 points.
            if (extraction > 120000)
            {
                var y = rand.Next(50);
                if (y == 0)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._9999Points);
                } else if (y == 1)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                }

                switch (rand.Next(8))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._1Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5Points);
                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._9Points);
                    case 3:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._50Points);
                    case 4:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._99Points);
                    case 5:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                    case 6:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 7:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._999Points);
                    default:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                }
            }
            // Covers 30001 to 120000 with the same odds as the band above.
            if (extraction > 30000)
            {
                var y = rand.Next(50);
                if (y == 0)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._9999Points);
                }
                else if (y == 1)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                }
                switch (rand.Next(8))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._1Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5Points);
                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._9Points);
                    case 3:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._50Points);
                    case 4:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._99Points);
                    case 5:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                    case 6:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 7:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._999Points);
                    default:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                }
            }

            // Covers 10001 to 30000. Out of 30 values, one each gives 9999 points, a doubling or
            // 5000 points. The second draw has no case 5, so that value lands on the default 200,
            // and 50 and 99 points each come up for two of its eight values.
            if (extraction > 10000)
            {
                var y = rand.Next(30);
                if (y == 0)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._9999Points);
                }
                else if (y == 1)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint.Double);
                } else if (y == 2)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                }


                switch (rand.Next(8))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._50Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._99Points);
                    case 6:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 7:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._999Points);




                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._9Points);
                    case 3:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._50Points);
                    case 4:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._99Points);
                    default:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                }
            }




            {
                // Runs for remainders of 10000 or less, for example 405000 % 400000 = 5000. Out of
                // 20 values, one each gives 9999 points, a doubling or 5000 points. In the switch,
                // values 1, 3, 4 and 6, plus the default for 5, all give 500 points, so 500 comes
                // up five times in eight.
                var x = rand.Next(20);
                if (x == 0)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._9999Points);
                }
                else if (x == 1)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint.Double);
                }
                else if (x == 2)
                {
                    return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                }

                switch (rand.Next(8))
                {
                    case 0:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._200Points);
                    case 1:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);

                    case 2:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._5000Points);
                    case 3:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 4:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 6:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                    case 7:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._999Points);


                    default:
                        return new GALLANEXGeneral(GALLANEXLuckyPoint._500Points);
                }
            }
        }
    }
}
