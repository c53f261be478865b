namespace SizeFormatting
{
    //this class is to provide some tools for our apk project.
    class SizeFormatter
    {
        //to get the GM/MB/KB/.. number string of the param.
        //actually, we can use format() to get the MB or GB;
        //but using my function, we can get the  number like "1.5G"/"325M"
        public static string FormatSize(long size)
        {
            string formatted;
            // Comparisons are strict, so exactly 1024 prints "1024Bytes" and exactly 1048576
            // prints "1024.00K".
            if (size > 1024 * 1024 * 1024)
            {
                // Divides as double to keep fractions: 1610612736 gives "1.50G".
                double scaled = ((size / 1024.0) / 1024.0) / 1024.0;
                formatted = scaled.ToString("0.00")  +"G";
            }
            else if (size > 1024 * 1024)
            {
                double scaled = (size/1024.0) / 1024.0;
                formatted =  scaled.ToString("0.00")  + "M" ;
            }
            else if (size > 1024)
            {
                double scaled = (size / 1024.0);
                formatted =  scaled.ToString("0.00")  + "K" ;
            }

            else
            {
                // Small sizes stay whole, with no space before the unit: 512 gives "512Bytes".
                formatted =  size.ToString()  + "Bytes" ;
            }
            return formatted;
        }


    }
}
