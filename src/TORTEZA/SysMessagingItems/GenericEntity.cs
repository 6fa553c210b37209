/*
 * Abstract serializable base that only subclasses can construct.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
	[Serializable]
	public abstract class GenericEntity
	{
		protected GenericEntity()
		{
		}
	}
}
