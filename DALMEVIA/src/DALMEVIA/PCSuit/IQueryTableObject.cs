/*
 * Defines the callback through which a receiver gets a list of status-tagged result tables.
 */
using CoreUtils.Consts;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
	public interface IQueryTableObject
	{
		void CallBack (List<DataTableWithStatus> dtList);
	}
}
