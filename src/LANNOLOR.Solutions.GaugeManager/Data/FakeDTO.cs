/*
 * Declares a serializable type that implements both IDTO and IPlugin, exposing an object-typed Id
 * and a Guid Version without holding any fields.
 */
using System;
using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Data
{
    [Serializable]
    public class FakeDTO : IDTO, IPlugin
    {
        #region Nested dependencies

        public object Id
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
        public Guid Version { get { throw new NotImplementedException(); } }
        #endregion
    }
}
