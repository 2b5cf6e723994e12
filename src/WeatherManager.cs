/*
 * Periodically asks the OpenWeatherMap current-weather endpoint about the stored coordinates. It
 * turns the returned condition codes into rain, snow and thunder effects by activating the
 * matching objects. LateUpdate runs a countdown; when it expires, it restarts at the normal
 * interval and, only if automatic weather is on, starts a WWW request whose coroutine parses the
 * JSON. Coordinates come from preferences at start and from the location event later. Both that
 * event and enabling automatic mode zero the timer, so a request goes out on the next frame.
 * Manual setters switch single effects directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WeatherManager : MonoBehaviour {

    public string urlToRequest = "http://api.openweathermap.org/data/2.5/weather";

    /// <summary>
    /// 3*60*60 = 10800 seconds between successful requests. freqRequestError is 600 seconds.
    /// </summary>
    public float freqRequest = 3*60*60; //// every 3h
    public float freqRequestError = 10*60; //// every 10min

    private float timerRequest;

    public string latitude = "40.712784";
    public string longitude = "-74.005941";

    /// <summary>
    /// Last parsed response, replaced on every successful request.
    /// </summary>
    public Dictionary<string,object> WeatherDictionary;

    private bool isWeatherAuto;

    private bool isCloud;
    private bool isRain;
    private bool isSnow;
    private bool isThunder;

    public GameObject cloudObject;
    public GameObject thunderObject;
    public GameObject snowObject;
    public GameObject rainObject;

    public GameObject initScene;
    private string eventLocationChangeName;

    // Use this for initialization
    void Start () {
        // The location event name is looked up through EVENT_LIST, so that key must already exist
        // when this Start runs.
        eventLocationChangeName = SingleBehaviour<EventManager>.instance.EVENT_LIST["location"];
        if(thunderObject) thunderObject.SetActive(false);
        if(rainObject) rainObject.SetActive(false);
        if(snowObject) snowObject.SetActive(false);
        SingleBehaviour<EventManager>.instance.RegisterHandler(eventLocationChangeName, ChangeLocation);
        this.longitude = getPrefString("user_longitude",this.longitude);
        this.latitude = getPrefString("user_latitude",this.latitude);

        // Zero makes the first LateUpdate send a request at once, provided automatic mode is
        // already on.
        timerRequest = 0;

    }

    // Update is called once per frame
    void Update () {

    }

    void LateUpdate(){
        if (timerRequest > 0) {
            timerRequest -= Time.deltaTime;
        }else{
            // The timer resets even when automatic mode is off, so turning the mode on later
            // depends on SetWeatherAuto zeroing it.
            timerRequest = this.freqRequest;
            if(this.isWeatherAuto)
                getData(urlToRequest + "?lat=" + this.latitude + "&lon=" + this.longitude);
        }
    }

    void ChangeLocation(EventBase e)
    {
        // A missing parameter leaves the current coordinate in place.
        longitude = e.GetParamValue<string>("longitude", longitude);
        latitude = e.GetParamValue<string>("latitude", latitude);
        if(this.isWeatherAuto)
            timerRequest = 0;
    }

    public void UpdateVisual(){
        if(thunderObject)
            thunderObject.SetActive(isThunder);

        if(snowObject)
            snowObject.SetActive(isSnow);

        if(rainObject)
            rainObject.SetActive(isRain);

    }

    public void SetWeatherAuto(bool val_){
        this.isWeatherAuto = val_;
        // Zeroing the timer fetches on the next LateUpdate instead of waiting out the current
        // interval.
        if(this.isWeatherAuto)
            timerRequest = 0;
    }

    public void SetCloud(bool val_){
        this.isCloud = val_;
    }

    public void SetThunder(bool val_){
        this.isThunder = val_;
        if(thunderObject)
            thunderObject.SetActive(isThunder);
    }

    public void SetSnow(bool val_){
        this.isSnow = val_;
        if(snowObject)
            snowObject.SetActive(isSnow);
    }

    public void SetRain(bool val_){
        this.isRain = val_;
        if(rainObject)
            rainObject.SetActive(isRain);
    }



    private void UpdateData(){
        UpdateVisual();
    }
    
    private void getData(string url){
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
    }
    
    
    private IEnumerator WaitForRequest(WWW www){
        yield return www;
        
        // check for errors
        if (www.error == null){
            Debug.Log("HTTP DATA= " + www.data);
            WeatherDictionary = JsonReader.Deserialize(www.data,typeof(Dictionary<string,object>)) as Dictionary<string,object>;
            object objectValue;
            // The "weather" entry is read as an array whose items are dictionaries, each with an
            // "id" condition code.
            bool isData = WeatherDictionary.TryGetValue("weather", out objectValue);
            
            if (isData) {
                object[] subObject = objectValue as object[];

                // All flags are cleared before the loop, so a condition missing from the new
                // response turns its effect off.
                isCloud = false;
                isRain = false;
                isSnow = false;
                isThunder = false;

                foreach (object singleObj in subObject) {
                    Dictionary<string,object> weatherStatus = singleObj as Dictionary<string,object>;
                    object statusID = null;
                    if(weatherStatus != null)
                        weatherStatus.TryGetValue("id", out statusID);
                    int statusIDint = System.Convert.ToInt32(statusID.ToString());

                    // Codes follow the OpenWeatherMap groups: 800 clears cloud, 801 to 899 sets
                    // cloud, 500 to 598 rain, 600 to 698 snow and 200 to 298 thunder. Example: ids
                    // 502 and 211 in one response switch on both rain and thunder.
                    if(statusIDint == 800){
                        isCloud = false;
                    }else if(statusIDint > 800 && statusIDint <= 899){
                        isCloud = true;
                    }

                    if(statusIDint >= 500 && statusIDint < 599){
                        isRain = true;
                    }

                    if(statusIDint >= 600 && statusIDint < 699){
                        isSnow = true;
                    }

                    if(statusIDint >= 200 && statusIDint < 299){
                        isThunder = true;
                    }


                }
            }
            // Runs even when "weather" is absent, which reapplies the flags as they stood.
            UpdateData();

        }else{
            // A failed request shortens the wait to 600 seconds before the next attempt.
            timerRequest = freqRequestError;
        }
    }

    private string getPrefString(string pNameParam, string pDefaultValue){
        if (PlayerPrefs.HasKey(pNameParam)){
            return PlayerPrefs.GetString(pNameParam);
        }
        return pDefaultValue;
    }
}
