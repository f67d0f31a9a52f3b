/*
 * Marker attribute allowed only on properties, at most once each, and not inherited.
 */
using System;

namespace BrokerEntitaRemote
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class MetaChiaveLogica : Attribute
    {
      public MetaChiaveLogica() : base()
      {
      }
    }
}
