/*
 * Loads event data as XML text, either from the bundled demo resource or from S3. It parses the
 * text into one reused model and queues the error code and that model to the callback given to
 * loadData.
 */
using UnityEngine;
using System;
using System.Xml;

public class BSGfxDataMgr {

    protected const string DEMO_FILE = "demo";

    protected ISAWS __aws;

    protected Action<int, BSGfxDataModel> __callback;


    protected BSGfxDataModel __model = new BSGfxDataModel();





    public BSGfxDataMgr() {
    }

    public void init(ISAWS _aws) {
        __aws = _aws;
    }



    public void loadData(string _eventId, Action<int, BSGfxDataModel> _callback) {
        // Only the latest callback is kept, so overlapping loadData calls all report to the last
        // caller.
        __callback = _callback;

        if (_eventId == DEMO_FILE || ISString.IsEmpty(_eventId)) {
            loadFromDemo(loadDataFromXML);
        } else {
            loadFromS3(_eventId, loadDataFromXML);
        }
    }
    protected void loadDataFromXML(string _content) {
        int error = 0;
        try {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(_content);

            // Any exception, including malformed or empty XML, gives error -1; otherwise the
            // model's own code is passed on. The same model instance is handed back even on
            // failure.
            error = __model.loadFromXML(xml);
        } catch {
            Debug.LogError("ERROR While reading the XML!");
            error = -1;
        }

        __callback.QueueEvent(error, __model);
    }
    protected void loadFromDemo(Action<string> _callback) {
        string xmlData = "";

        TextAsset textAsset = (TextAsset)Resources.Load(DEMO_FILE, typeof(TextAsset));

        if (textAsset != null) {
            xmlData = textAsset.text;
        }

        _callback.QueueEvent(xmlData);
    }
    protected void loadFromS3(string _eventId, Action<string> _callback) {
        string s3_bucket = BSAppConfig.GetAWSS3BucketURL();
        string s3_folder = "event_data/";
        string s3_file   = _eventId + ".xml";

        // The download error code is not checked; whatever string arrives goes on to the XML
        // parser.
        __aws.s3_downloadObjectToString(s3_bucket, s3_folder + s3_file, delegate(int _error, string _data) {
            _callback.QueueEvent(_data);
        });
    }
}
