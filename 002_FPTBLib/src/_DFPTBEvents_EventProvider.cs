using System;

namespace FPTBLib
{
    /// <summary>
    /// The events of _DFPTBEvents_Event, each carried by the add and remove methods of the other
    /// part, and the cleanup that Dispose runs.
    /// </summary>
    internal sealed partial class _DFPTBEvents_EventProvider
    {
        event _DFPTBEvents_SmartCardRemovalEventHandler _DFPTBEvents_Event.SmartCardRemoval
        {
            add { add_SmartCardRemoval(value); }
            remove { remove_SmartCardRemoval(value); }
        }

        event _DFPTBEvents_TokenRemoveHandlerEventHandler _DFPTBEvents_Event.TokenRemoveHandler
        {
            add { add_TokenRemoveHandler(value); }
            remove { remove_TokenRemoveHandler(value); }
        }

        event _DFPTBEvents_TokenInsertHandlerEventHandler _DFPTBEvents_Event.TokenInsertHandler
        {
            add { add_TokenInsertHandler(value); }
            remove { remove_TokenInsertHandler(value); }
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point, under the same
        /// lock as the add and remove methods. Errors of a source that has gone are ignored.
        /// </summary>
        public void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DFPTBEvents_SinkHelper sinkHelper = (_DFPTBEvents_SinkHelper)m_aEventSinkHelpers[i];
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
