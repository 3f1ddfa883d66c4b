/*
 * On the first Update only, loads game and category data, then asks ELAGameContent for levels 1 to
 * 4 of each comma-separated lesson id, e.g. "A,B" makes eight requests, logging a header line for
 * each into a cleared bigLog.
 */
using UnityEngine;
using System;

public class ELADataTest : MonoBehaviour {
    public string lessonID = "RF.K.1a";
    public int level = 1;
    bool loadedYet = false;

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (!loadedYet) {
            loadedYet = true;
            ELAGameContent.bigLog = String.Empty;
            EduCTRL.instance.loadGameData();
            EduCTRL.loadCatagoryInfo();
            string[] temp = lessonID.Split(","[0]);

            for (int x1 = 0; x1 < temp.Length; x1++) {
                for (int x2 = 1; x2 < 5; x2++) {
                    ELAGameContent.bigLog += "Lesson:" + temp[x1] + "  Lev=" + x2 + "\n";
                    ELAGameContent.getLesson(temp[x1], x2);
                }
            }
        }
    }
}
