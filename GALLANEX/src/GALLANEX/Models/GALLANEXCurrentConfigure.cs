/*
 * Exposes the static settings in GALLANEXConfigure to data binding: a package label taken from
 * IsPro, and the analysis level with a speed/accuracy label derived from it. The level setter
 * writes straight through to the static value. It then notifies both the level and the label,
 * because the label has no stored state of its own.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALLANEX;

namespace GALLANEX.Models
{
    public class GALLANEXCurrentConfigure : INotifyPropertyChanged
    {
        public String LuotProConLai
        {
            get
            {
                var tem = "";
                if(GALLANEXConfigure.IsPro == false)
                {
                    tem = "YOU ARE USING FREE PACKAGE";
                }
                else
                {
                    tem = "YOU ARE USING PRO PACKAGE";
                }
                return tem;
            }
        }
        public Int32 MucDoPhanTich
        {
            get { return GALLANEXConfigure.MucDoPhanTichDuocChon; }
            set {
                
                GALLANEXConfigure.MucDoPhanTichDuocChon = value;
                NotifyPropertyChanged("MucDoPhanTich");
                NotifyPropertyChanged("LoaiPhanTichDuocChonDangChon");

            }
        }

        public String LoaiPhanTichDuocChonDangChon
        {
            get {

                var analysisLevel = GALLANEXConfigure.MucDoPhanTichDuocChon;

                // The thresholds are strict. 66 and above gives the slow label, 36 to 65 the
                // normal one, and 35 or less (negatives included) the fast one.
                if (analysisLevel > 65)
                    return "Slow - High accuracy";

                if(analysisLevel > 35)
                    return"Normal - Medium accuracy";




                return "Fast - Low accuracy";

            }
        }




        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
