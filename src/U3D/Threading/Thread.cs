/*
 * Wraps a System.Threading.Thread in m_impl, with implicit conversions both ways so either form
 * can be passed where the other is expected.
 */
namespace U3D.Threading
{
    public class Thread
    {
        public System.Threading.Thread m_impl;

        public Thread()
        {
        }

        public static implicit operator System.Threading.Thread(Thread t)
        {
            return t.m_impl;
        }

        public static implicit operator Thread(System.Threading.Thread t)
        {
            return new Thread() { m_impl = t };
        }

        public void Start(Thread th)
        {
            // The wrapper given as th is passed on as the thread's start argument.
            m_impl.Start(th);
        }

        public void Stop(Thread th)
        {
            m_impl.Abort();
        }
    }
}
