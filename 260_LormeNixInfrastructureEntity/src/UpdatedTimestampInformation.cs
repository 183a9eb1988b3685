/*
 * Wraps a dictionary of Guid ids to SQL binary timestamps and rejects null. The dictionary is
 * stored by reference, so changes the caller makes after construction show through
 * TimestampInformation.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.Entity
{
  public sealed class UpdatedTimestampInformation
  {
		private readonly Dictionary<Guid, SqlBinary> _updatedTimestampInformation;

    public UpdatedTimestampInformation( Dictionary<Guid, SqlBinary> timestampData )
		{
      if ( timestampData == null )
			  throw new ArgumentNullException("timestampData");

      _updatedTimestampInformation = timestampData;
		}

    public Dictionary<Guid, SqlBinary> TimestampInformation
		{
      get { return _updatedTimestampInformation; }
		}
  }
}
