/*
 * Bundles several exceptions into one and keeps them in an internal list, which AddException can
 * extend after construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace U3D.Threading
{
    public class AggregateException : System.Exception
    {
        private System.Collections.Generic.List<System.Exception> m_innerExceptions;
        public AggregateException(params Exception[] es)
            :base("Target invocation caused an exception, check InnerExceptions")
        {
            m_innerExceptions = new List<Exception>(es);
        }

        public ReadOnlyCollection<Exception> InnerExceptions
        {
            get
            {
                // Each call wraps the live list in a new read-only view, so later AddException
                // calls show up in it.
                return new ReadOnlyCollection<Exception>(m_innerExceptions);
            }
        }

        public void AddException(System.Exception e)
        {
            m_innerExceptions.Add(e);
        }

        public override string ToString()
        {
            if (InnerExceptions.Count == 1)
            {
                // With exactly one inner exception, its own text stands in for the wrapper's.
                return InnerExceptions[0].ToString();
            }

            return string.Format("[AggregateException: InnerExceptions={0}]",
                InnerExceptions);
        }
    }

}
