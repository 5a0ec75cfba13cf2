/*
 * Serves as a base for data repositories that call server functions through an ISAWS instance and
 * turn the replies into typed results. Most calls funnel through callLambda, which serializes the
 * parameters and invokes the remote function. It then promotes an "error" field in the reply to
 * the error code and runs the caller's callback. The typed wrappers read the reply's "content"
 * node and build lists, objects, dictionaries, ints or header and row tables. Objects are created
 * by reflection, so each T needs a public constructor taking a JSONObject. init must set the ISAWS
 * instance before any call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSRepository
{
    /// <summary>
    /// Code 0 means success. The reply keys "error" and "content" hold a server error number and
    /// the result body.
    /// </summary>
    public const int LAMBDA_RET_SUCCESS = 0;
    public const string LAMBDA_RET_ERROR = "error";
    public const string LAMBDA_RET_CONTENT = "content";

    /// <summary>
    /// Set by init; every remote and S3 call dereferences it.
    /// </summary>
    protected ISAWS __aws;

    public BSRepository() { }

    public void init(ISAWS _aws)
    {
        __aws = _aws;
    }

    /// <summary>
    /// ISString serializes the parameters to JSON before the string overload sends them.
    /// </summary>
    protected void callLambda(string _service, Dictionary<string, string> _paramsBuf, Action<int, string> _callback)
    {
        string _json = ISString.SerializeToJSON(_paramsBuf);
        callLambda(_service, _json, _callback);
    }

    /// <summary>
    /// Only -1000 is handled, by telling the app that no internet was detected; other codes are
    /// left to the callbacks.
    /// </summary>
    protected void manageError(int _error)
    {
        if (_error == -1000)
        {
            BSApp.Instance.noInternetProblemDetected();
        }
    }

    /// <summary>
    /// Nonzero transport codes are logged and passed on unchanged. On success the payload is
    /// parsed, and an "error" field, if present, replaces the 0: a reply {"error":3} reaches the
    /// callback as error 3 along with the full payload. The callback runs before manageError.
    /// </summary>
    protected void callLambda(string _service, string _paramsJSON, Action<int, string> _callback)
    {
        __aws.lambdaCall(_service, _paramsJSON, (_error, _payload)=>
        {
            if(_error != 0)
            {
                Debug.LogError("Lambda connection error: " + _error);
            }
            else
            {
                JSONObject _retJSON = JSONObject.Create(_payload);
                if(_retJSON.HasField(LAMBDA_RET_ERROR))
                {
                    // The field's integer value becomes the error code.
                    _error = (int)_retJSON.GetField(LAMBDA_RET_ERROR).i;
                }
            }
            
            // A null callback is allowed here; the typed wrappers below call theirs without this
            // check.
            if(_callback != null) 
            {
                _callback(_error, _payload);
            }
            manageError(_error);
            
        });
    }

    /// <summary>
    /// On any error the callback gets an empty list, not null. On success each element of the
    /// "content" array becomes one T.
    /// </summary>
    protected void callLambdaToList<T>(string _service, Dictionary<string, string> _paramsBuf, Action<List<T>> _callback) where T: new()
    {
        callLambda(_service, _paramsBuf, (_error, _payload)=>
        {
            List<T> _list = new List<T>();

            if (_error == 0)
            {
                _list = JsonToList<T>(JSONObject.Create(_payload).GetField(LAMBDA_RET_CONTENT));
            }

            _callback(_list);
            manageError(_error);
        });
    }

    /// <summary>
    /// Builds a table from the "content" array. The headers are the keys of the first element that
    /// has keys. Each element from there on becomes a row with one cell per header, left empty when
    /// that field is missing. [{"a":1,"b":2},{"b":3}] gives headers [a,b] and rows ["1","2"] and
    /// ["","3"]. An error or missing content yields empty headers and rows.
    /// </summary>
    protected void callLambdaToCSV(string _service, Dictionary<string, string> _paramsBuf, Action<List<string> , List<List<string>>> _callback)
    {
        callLambdaToErrorAndJSON(_service, _paramsBuf, (_error, _json) =>
        {
            bool _headerFound = false;
            List<string> _headers = new List<string>();
            List<List<string>> _rows = new List<List<string>>();

            if (_error == 0 && _json != null)
            {
                JSONObject _content = _json.GetField(BSRepository.LAMBDA_RET_CONTENT);
                if(_content != null)
                {
                    List<JSONObject> _objects = _content.list;
                    if (_objects != null)
                    {
                        for (int _iR = 0; _iR < _objects.Count; _iR++)
                        {
                            if (!_headerFound && _objects[_iR].keys != null)
                            {
                                _headers = _objects[_iR].keys;
                                _headerFound = true;
                            }

                            if (_headerFound)
                            {
                                List<string> _row = new List<string>();
                                int _fieldsFound = 0;
                                for (int _iF = 0; _iF < _headers.Count; _iF++)
                                {
                                    string _string = "";
                                    if (_objects[_iR].HasField(_headers[_iF]))
                                    {
                                        _string = _objects[_iR].GetField(_headers[_iF]).ToString();
                                        _fieldsFound++;
                                    }
                                    _row.Add(_string);
                                }

                                // A row sharing no field with the headers is logged and left out
                                // rather than kept as all blanks.
                                if(_fieldsFound > 0)
                                {
                                    _rows.Add(_row);
                                }
                                else
                                {
                                    Debug.LogError("Error getting record at line "+_iR+", only "+_fieldsFound+" good fields / "+_headers.Count);
                                }
                            }
                        }
                    }
                }
            }

            // manageError is run by callLambdaToErrorAndJSON after this callback returns.
            _callback(_headers, _rows);
        });
    }

    /// <summary>
    /// Takes ready-built JSON parameters and passes both the error code and the list; the list is
    /// empty on error.
    /// </summary>
    protected void callLambdaToErrorAndList<T> (string _service, JSONObject _json, Action<int, List<T>> _callback) where T : new()
    {
        callLambda(_service, _json.ToString(), (_error, _payload) =>
        {
            List<T> _list = new List<T>();

            if (_error == 0)
            {
                _list = JsonToList<T>(JSONObject.Create(_payload).GetField(LAMBDA_RET_CONTENT));
            }

            _callback(_error, _list);
            manageError(_error);
        });
    }

    /// <summary>
    /// Static, so a JSON array from anywhere can be converted. A node without a list gives an empty
    /// list. Each element goes to the T constructor whose single parameter matches the element's
    /// runtime type.
    /// </summary>
    public static List<T> JsonToList<T>(JSONObject _json)
    {
        List<T> _list = new List<T>();
        List<JSONObject> _objects = _json.list;
        if (_objects != null)
        {
            T _item = default(T);
            Type _type = typeof(T);
            
            for (int i = 0; i < _objects.Count; i++)
            {
                _item = (T)_type.GetConstructor(new Type[] { _objects[i].GetType() }).Invoke(new object[] { _objects[i] });
                _list.Add(_item);
            }
        }
        return _list;
    }

    /// <summary>
    /// Wraps the id as the "id" parameter. On error the callback gets default(T), which is null for
    /// classes.
    /// </summary>
    protected void callLambdaToObject<T>(string _service, string _id, Action<T> _callback) where T : new()
    {
        Dictionary<string, string> _params = new Dictionary<string, string>();
        _params.Add("id", _id);
        this.callLambdaToObject<T>(_service, _params, _callback);
    }

    protected void callLambdaToObject<T>(string _service, Dictionary<string, string> _params, Action<T> _callback) where T : new()
    {
        callLambda(_service, _params, (_error, _payload) =>
        {
            T _item = default(T);

            if (_error == 0)
            {
                _item = payloadToObject<T>(_payload);
            }

            _callback(_item);
            manageError(_error);
        });
    }

    protected void callLambdaToErrorAndJSON(string _service, Dictionary<string, string> _params, Action<int, JSONObject> _callback)
    {
        string _json = ISString.SerializeToJSON(_params);
        callLambdaToErrorAndJSON(_service, _json, _callback);
    }

    /// <summary>
    /// Passes the whole parsed reply, not just its content, and passes null when the call failed or
    /// the payload is empty.
    /// </summary>
    protected void callLambdaToErrorAndJSON(string _service, string _json, Action<int, JSONObject> _callback)
    {
        callLambda(_service, _json, (_error, _payload) =>
        {
            JSONObject _item = null;

            if (_error == 0 && !string.IsNullOrEmpty(_payload))
            {
                _item = JSONObject.Create(_payload);
            }
            _callback(_error, _item);
            manageError(_error);
        });
    }

    /// <summary>
    /// Wraps the id as the "id" parameter. On error the item is default(T), passed alongside the
    /// code.
    /// </summary>
    protected void callLambdaToErrorAndObject<T>(string _service, string _id, Action<int, T> _callback) where T : new()
    {
        Dictionary<string, string> _params = new Dictionary<string, string>();
        _params.Add("id", _id);
        this.callLambdaToErrorAndObject<T>(_service, _params, _callback);
    }

    protected void callLambdaToErrorAndObject<T>(string _service, Dictionary<string, string> _params, Action<int, T> _callback) where T : new()
    {
        callLambda(_service, _params, (_error, _payload) =>
        {
            T _item = default(T);

            if (_error == 0)
            {
                _item = payloadToObject<T>(_payload);
            }

            _callback(_error, _item);
            manageError(_error);
        });
    }

    protected void callLambdaToDictionary(string _service, JSONObject _json, Action<Dictionary<string, string>> _callback)
    {
        callLambda(_service, _json.ToString(), (_error, _payload) =>
        {
            Dictionary<string, string> _dictionnary = new Dictionary<string, string>();

            if (_error == 0)
            {
                // The "content" node becomes a string dictionary; it stays empty on error.
                _dictionnary = ISAWS.GetValueFromJSONToStringDictionnary(getContentNodeFromPayload(_payload));
            }

            _callback(_dictionnary);
            manageError(_error);
        });
    }
    protected void callLambdaToDictionary(string _service, Dictionary<string, string> _params, Action<Dictionary<string, string>> _callback)
    {
        callLambda(_service, _params, (_error, _payload) =>
        {
            Dictionary<string, string> _dictionnary = new Dictionary<string, string>();

            if (_error == 0)
            {
                _dictionnary = ISAWS.GetValueFromJSONToStringDictionnary(getContentNodeFromPayload(_payload));
            }

            _callback(_dictionnary);
            manageError(_error);
        });
    }

    protected void callLambdaToIntDictionary(string _service, Dictionary<string, string> _params, Action<Dictionary<string, int>> _callback)
    {
        callLambda(_service, _params, (_error, _payload) =>
        {
            Dictionary<string, int> _dictionnary = new Dictionary<string, int>();

            if (_error == 0)
            {
                // The "content" node becomes an int dictionary; it stays empty on error.
                _dictionnary = ISAWS.GetValueFromJSONToIntDictionnary(getContentNodeFromPayload(_payload));
            }

            _callback(_dictionnary);
            manageError(_error);
        });
    }

    protected void callLambdaToErrorAndIntDictionary(string _service, Dictionary<string, string> _params, Action<int, Dictionary<string, int>> _callback)
    {
        callLambda(_service, _params, (_error, _payload) =>
        {
            Dictionary<string, int> _dictionnary = new Dictionary<string, int>();

            if (_error == 0)
            {
                _dictionnary = ISAWS.GetValueFromJSONToIntDictionnary(getContentNodeFromPayload(_payload));
            }

            _callback(_error, _dictionnary);
            manageError(_error);
        });
    }

    protected JSONObject getContentNodeFromPayload(string _payload)
    {
        return JSONObject.Create(_payload).GetField(LAMBDA_RET_CONTENT);
    }

    /// <summary>
    /// Builds T from the reply's "content" node through its JSONObject constructor.
    /// </summary>
    protected T payloadToObject<T>(string _payload) where T : new()
    {
        JSONObject _json = getContentNodeFromPayload(_payload);
        return (T)typeof(T).GetConstructor(new Type[] { _json.GetType() }).Invoke(new object[] { _json });
    }

    /// <summary>
    /// Only the error code reaches the caller; the payload is discarded.
    /// </summary>
    protected void callLambdaToError(string _service, Dictionary<string, string> _paramsBuf, Action<int> _callback)
    {
        callLambda(_service, _paramsBuf, (_error, _payload) =>
        {
            _callback(_error);
        });
    }

    protected void callLambdaToError(string _service, JSONObject _json, Action<int> _callback)
    {
        callLambda(_service, _json.ToString(), (_error, _payload) =>
        {
            _callback(_error);
            manageError(_error);
        });
    }

    /// <summary>
    /// Sends {"id": _id, "content": object} straight to ISAWS rather than through callLambda, so
    /// the callback gets only the transport code, and an "error" field in the reply is not read.
    /// </summary>
    protected void callLambdaToSave(string _service, string _id, JSONObject _objectToSave, Action<int> _callback)
    {
        JSONObject _json = new JSONObject();
        _json.AddField("id", _id);
        _json.AddField(BSRepository.LAMBDA_RET_CONTENT, _objectToSave);
        __aws.lambdaCall(_service, _json.ToString(), (_error, _payload) =>
        {
            _callback(_error);
            manageError(_error);
        });
    }

    /// <summary>
    /// When the call succeeds, the callback gets the "content" value as an int, with _default
    /// passed to the helper for a missing field. Any error gives _default.
    /// </summary>
    protected void callLambdaToInt(string _service, Dictionary<string, string> _paramsBuf, int _default, Action<int> _callback)
    {
        callLambda(_service, _paramsBuf, (_error, _payload) =>
        {
            if (_error == 0)
            {
                int _retValue = ISAWS.GetValueFromJSONToInt(JSONObject.Create(_payload), LAMBDA_RET_CONTENT, _default);
                _callback(_retValue);
            }
            else
            {
                _callback(_default);
            }
            manageError(_error);
        });
    }

    protected void putRecordToKinesis(string _stream, BSObject _object)
    {
        // Queues the object's exported JSON on the named stream; there is no reply or callback.
        ISAWSKinesisQueueMgr.QueueEvent(_stream, _object.exportToJSON());
    }

    protected void downloadTextFromS3(string _bucket, string _filename, Action<int, string> _callback)
    {
        __aws.s3_downloadObjectToString(_bucket, _filename, _callback);
    }

    /// <summary>
    /// Parses the whole downloaded text; the JSON is null when the download fails.
    /// </summary>
    protected void downloadJSONFromS3(string _bucket, string _filename, Action<int, JSONObject> _callback)
    {
        downloadTextFromS3(_bucket, _filename, (_error, _data) =>
        {
            JSONObject _json = null;
            if (_error == 0)
            {
                _json = JSONObject.Create(_data);
            }
            _callback(_error, _json);
            manageError(_error);
        });
    }

    protected void downloadObjectFromS3<T>(string _bucket, string _filename, Action<int, T> _callback) where T: new()
    {
        downloadTextFromS3(_bucket, _filename, (_error, _payload) =>
        {
            T _item = default(T);

            if (_error == 0)
            {
                _item = payloadToStatObject<T>(_payload);
            }
            else
            {
                // The logged URL is built from the app's configured bucket URL plus the filename,
                // not from _bucket.
                Debug.LogError("Error downloading: " + BSAppConfig.GetAWSS3BucketFullURL() + _filename);
            }
            _callback(_error, _item);
            manageError(_error);
        });
    }

    /// <summary>
    /// Unlike payloadToObject, this passes the whole document to T's constructor rather than its
    /// "content" node.
    /// </summary>
    protected T payloadToStatObject<T>(string _payload) where T : new()
    {
        JSONObject _json = JSONObject.Create(_payload);
        return (T)typeof(T).GetConstructor(new Type[] { _json.GetType() }).Invoke(new object[] { _json });
    }

}
