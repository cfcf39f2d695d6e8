namespace GarreDor.Common
{
    public partial class LoyaltyModel
    {
        /// <summary>Empties the row but keeps its place (Slno, RowSerial).</summary>
        public void ResetCurrentData()
        {
            int slno = Slno;
            int rowSerial = RowSerial;
            DataClass.CopyData(new LoyaltyModel(), this);
            Slno = slno;
            RowSerial = rowSerial;
        }
    }

    public partial class Offerdtl
    {
        /// <summary>Empties the row but keeps its place (Slno, RowSerial).</summary>
        public void ResetCurrentData()
        {
            int slno = Slno;
            int rowSerial = RowSerial;
            DataClass.CopyData(new Offerdtl(), this);
            Slno = slno;
            RowSerial = rowSerial;
        }
    }

    public partial class Offereligibledtl
    {
        /// <summary>Empties the row but keeps its place (Slno, RowSerial).</summary>
        public void ResetCurrentData()
        {
            int slno = Slno;
            int rowSerial = RowSerial;
            DataClass.CopyData(new Offereligibledtl(), this);
            Slno = slno;
            RowSerial = rowSerial;
        }
    }

    public partial class OfferData
    {
        /// <summary>Empties the offer for the next one.</summary>
        public void ClearData()
        {
            DataClass.CopyData(new OfferData(), this);
        }
    }
}
