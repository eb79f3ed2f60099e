/*
 * Empty JSON item type carried in the AddNote response's Items list.
 */
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
	public class AddNoteDataObject : BaseJsonObject
	{
		public AddNoteDataObject()
		{
		}
	}
}
