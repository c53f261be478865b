/*
 * Builds raw data tables for getting and setting the device wallpaper, and decodes the replies.
 * Get requests use table 22 with no data. Set requests use table 23 and carry the image bytes.
 */
using System.Drawing;

namespace DALMEVIA.PCSuit.Adapter.Settings
{
    internal class WallPaperAdapter
    {
        public byte[] makeGetWallPaperDT()
        {
            RawDataTable rdt = new RawDataTable(22, 0, 0);
            return rdt.mData;
        }


        public Image solveGetWallPaperDT(byte[] recvData)
        {
            RawDataTable rdt = new RawDataTable(recvData);
            byte[] bytes = rdt.GetBytes(0, 0);
            
            return TypeConvert.Bytes2Image(bytes);
        }


        public byte[] makeSetWallPaperDT(Image img)
        {
            byte[] bytes = TypeConvert.Image2Bytes(img);
            RawDataTable rdt = new RawDataTable(23, 1, 1);
            rdt.AddData(bytes);

            return rdt.mData;
        }


        public bool solveSetWallPaperDT(byte[] recvData)
        {
            RawDataTable rdt = new RawDataTable(recvData);
            // The first reply cell is parsed as an integer. 0 means failure and any other number
            // means success. Non-numeric text makes int.Parse throw a FormatException.
            int data = int.Parse(rdt.GetString(0, 0));

            if(0 == data)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
