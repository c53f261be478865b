/*
 * Mutable data holders. Location pairs a LocationType with a path, and Driver groups a type, a
 * Guid, a list of interfaces and a Location; the connection-pair table loads and saves both.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
	public class Location
	{
		LocationType type;
		String path;

		public LocationType Type
		{
			get { return type; }
			set { type = value; }
		}

		public String Path
		{
			get { return path; }
			set { path = value; }
		}

		public Location(LocationType type, String path)
		{
			this.type = type;
			this.path = path;
		}
	}

	public class Driver
	{
		DriverType type;
		Guid guid;
		List<DriverInterface> driverInterfaces;
		Location location;

		public DriverType Type
		{
			get { return type; }
			set { type = value; }
		}

		public Guid Guid
		{
			get { return guid; }
			set { guid = value; }
		}

		public Location Location
		{
			get { return location; }
			set { location = value; }
		}

		public List<DriverInterface> DriverInterfaces
		{
			get { return driverInterfaces; }
			set { driverInterfaces = value; }
		}

		/// <summary>
		/// The interface list is stored by reference, not copied, so later changes to the caller's
		/// list also show up in DriverInterfaces.
		/// </summary>
		public Driver(DriverType type, Guid guid, List<DriverInterface> driverInterfaces, Location location)
		{
			this.type = type;
			this.guid = guid;
			this.driverInterfaces = driverInterfaces;
			Location = location;
		}
	}

}
