/*
 * Exception carrying the Location it concerns; no message is given, so Message is the default
 * text.
 */
using System;
using Selnotec.Common;

namespace Selnotec.Domain.Model.Stock
{
	public class LocationStoragesNotEmptyException : System.Exception
	{
		private readonly Location location;
		
		public LocationStoragesNotEmptyException(Location location)
		{
			this.location = location;
		}
		
		public Location Location
		{
			get { return location; }
		}
	}
}
