/*
 * Pairs a request with its callback so the warehouse can hold it in its queue until the current
 * request finishes.
 */
using System;

public class BSDataWarehouseQuery
{
    public BSDataRequest m_request;

    public Action<BSDataRequestResponse, bool> m_callback;

    public BSDataWarehouseQuery(BSDataRequest _request, Action<BSDataRequestResponse, bool> _callback)
    {
        m_request = _request;
        m_callback = _callback;
    }
}
