/*
 * Mutable holder for one SMS message with public fields; the constructor sets every string field
 * to empty, so a new instance starts with no null strings.
 */
using System;
namespace DALMEVIA.PCSuit
{
	public class SmsDTO
	{
		public string id;

		public string name;

		public string address;

		public string body;

		public string photo;

		public string person;

		public DateTime time;

		public bool read;

		public bool fromsmsview;

		public SmsDTO()
		{
			CoreUtils.Common.LogEx.TRACE("SmsDTO2", "B");
			CoreUtils.Common.LogEx.TRACE("SmsDTO2", "C");
			id = "";
			name = "";
			body = "";
			address = "";
			photo = "";
			person = "";
			// time defaults to the local current time, and read is left at false.
			time = DateTime.Now;
			fromsmsview = false;
			CoreUtils.Common.LogEx.TRACE("SmsDTO2", "E");
		}
	}
}
