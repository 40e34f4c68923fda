/*
 * Starts Umeng analytics with a fixed app key and channel and turns its log output on, then draws
 * two buttons that report a level start and a level finish.
 */
using UnityEngine;
using Umeng;
public class Example : MonoBehaviour
{
    void Start()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key", "App Store");

        //友盟测试模式开启logcat日志输出，发布时请关闭此功能。
        Umeng.Analytics.SetLogEnabled(true);
    }

    void OnGUI()
    {

        if (GUI.Button(new Rect(150, 100, 500, 100), "StartLevel"))
        {
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button(new Rect(150, 300, 500, 100), "FinishLevel"))
        {
            Umeng.GA.FinishLevel("your level name");
        }
    }

}
