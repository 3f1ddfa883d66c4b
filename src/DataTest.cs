/*
 * Loads a lesson of questions and lays out the current one on screen. The question's entries
 * become a row of texture widgets cloned under the table, and the answer and distractor entries
 * fill the image and label of up to five dog transforms. Start fills a shared name-to-texture
 * cache once, fetches the lesson and draws the current round. The on-screen buttons refetch the
 * lesson or advance round, and each redraws through displayQuestion. basetexture is both the
 * template every widget is cloned from and the fallback texture for unknown asset names, so it
 * must outlive every redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataTest : MonoBehaviour {
	public Texture2D[] textures;
	public GameObject table;
	public Transform baseSprite;
	public UILabel textArea;
	public UILabel prompt;
	public Transform[] dogs;
	public GameObject basetexture;
	public string lessonId;
	public int level;
	public int round;
	
	private List<Question> lesson;
    /// <summary>
    /// Start of the question layout; a newline entry resets x to this value and steps y down by 40.
    /// </summary>
    private Vector3 topLeft = new Vector3(-140f, -47f);
	/// <summary>
	/// Static, so the Resources load runs once and is shared by every DataTest instance; keyed by
	/// texture name, and Dictionary.Add throws if two textures share a name.
	/// </summary>
	private static Dictionary<string, Texture2D> AssetTextures;
    Vector3 dogImageScale;

    void Start () {
		if(AssetTextures == null) {
			AssetTextures = new Dictionary<string, Texture2D>();
			Texture2D[] textureList = Resources.LoadAll<Texture2D>("Assets");
			foreach(Texture2D t in textureList) {
				AssetTextures.Add(t.name, t);
			}
		}

        // lesson must be set before displayQuestion, which indexes lesson[round].
        lesson = MathGameContent.getLesson(lessonId, level);
		displayQuestion();
	}
	void OnGUI() {
		// NewLesson refetches using whatever id and level are typed into the boxes beside it, but
		// keeps the current round, so round must still be below the new lesson's count.
		if(GUI.Button(new Rect(0, Screen.height-50, 100f, 50f), "NewLesson")) {
			lesson = MathGameContent.getLesson(lessonId, level);
			displayQuestion();
		}
		lessonId = GUI.TextField(new Rect(105, Screen.height-50, 150f, 50f), lessonId);
		// An empty or non-numeric level box reads as level 0.
		Int32.TryParse(GUI.TextField(new Rect(260, Screen.height-50, 50f, 50f), string.Empty+level), out level);
		// With three questions, Next moves round 0 to 1 to 2 and then back to 0.
		if(GUI.Button(new Rect(Screen.width-130, Screen.height-50, 100f, 50f), "Next")) {
			round ++;
			// Cycles round through the lesson's questions.
			if(round>=lesson.Count) {
				round = 0;
			}
			displayQuestion();
		}
	}

    private static Dictionary<string, int> cf;
    private static Dictionary<string, int> cg;

    /// <summary>
    /// Expects lesson[round].data to hold "prompt", "question", "answer" and "def", plus
    /// "distractor1" up to the count in "def"; a missing key throws.
    /// </summary>
    public void displayQuestion() {
        prompt.text = lesson[round].data["prompt"][0];
        // label starts as dog 0's TextMesh so the answer branch below can write to it.
        TextMesh label = (TextMesh) dogs[0].FindChild("Label").GetComponent("TextMesh");
        List<string> q = lesson[round].data["question"];
		GameObject newobj;
		// offset is the pen position for the next widget and moves right by sizes after each
		// image.
		Vector3 offset = topLeft;
		bool isContainer = false;
        // sizes is the width of one step; align:1 raises it to 80 along with the template's size.
        float sizes = 40f;
        textArea.text = string.Empty;

        #region basetexture stuff


        // The template is spared because every widget below is cloned from it. The extra dog
        // images made further down are tagged Cleanup, so this pass removes them on the next draw.
        GameObject[] GOlist = GameObject.FindGameObjectsWithTag("Cleanup");
        for (int x1 = 0; x1 < GOlist.Length; x1++) {
            if (GOlist[x1] != basetexture) {
                Destroy(GOlist[x1]);
            }
        }

        // Resets the template to 40x40, since an align:1 entry in an earlier question may have
        // left it at 80.
        basetexture.GetComponent<UITexture>().height = 40;
        basetexture.GetComponent<UITexture>().width = 40;
        // The template is active while cloning so the clones come out active; it is hidden again
        // once parsing ends.
        basetexture.SetActive(true);

        #endregion basetexture stuff

        /// This is what parses out the string items

        foreach (string content in q) {
			// Entries are "key:value" or a bare asset name. Split(':') puts the text before the
			// first colon in token[0] and the text up to the next colon in token[1].
			if(content.IndexOf(":")>-1) {
				string[] token = content.Split(':');
				if(token[0] == "align") {
					// Only align:1 acts: it doubles the step and the template size and nudges the
					// pen by (+20, -20); any other align value is ignored.
					if(token[1] == "1") {
						sizes = 80f;
                        basetexture.GetComponent<UITexture>().height = 80;
                        basetexture.GetComponent<UITexture>().width = 80;
                        offset.x += 20f;
						offset.y -= 20f;
					}
				} else if(token[0] == "text") {
					// Each text entry replaces the text area, so the last one in the question is
					// the one shown.
					textArea.text = token[1];
				} else if(token[0] == "newline") {
					offset.x = topLeft.x;
					offset.y -= 40f;
				} else if(token[0] == "space") {
					offset.x += 40f;
				} else if(token[0] == "tab") {
					if(token[1] == "1") {
						// tab:1 jumps x to topLeft.x + 240, i.e. -140 + 240 = 100; other tab
						// values do nothing.
						offset.x = topLeft.x+240f;
					}
				} else if(token[0] == "X") {
					isContainer = true;
					// Draws an "X" overlay at depth 6 and then the named item at the same spot, so
					// the pair takes a single step.
					newobj = NGUITools.AddChild(table, basetexture);
					newobj.transform.localPosition = offset;
					newobj.transform.name = "X";
					((UITexture) newobj.GetComponent("UITexture")).mainTexture = getAsset("X");
					((UITexture) newobj.GetComponent("UITexture")).depth = 6;
					newobj = NGUITools.AddChild(table, basetexture);
					newobj.transform.localPosition = offset;
					newobj.transform.name = token[1];
					((UITexture) newobj.GetComponent("UITexture")).mainTexture = getAsset(token[1]);
					offset.x += sizes;
				} else if(token[0] == "insidebox") {
					isContainer = true;
					// Same layering as the X entry, but the overlay is the "box" texture.
					newobj = NGUITools.AddChild(table, basetexture);
					newobj.transform.localPosition = offset;
					newobj.transform.name = "box";
					((UITexture) newobj.GetComponent("UITexture")).mainTexture = getAsset("box");
					((UITexture) newobj.GetComponent("UITexture")).depth = 6;
					newobj = NGUITools.AddChild(table, basetexture);
					newobj.transform.localPosition = offset;
					newobj.transform.name = token[1];
					((UITexture) newobj.GetComponent("UITexture")).mainTexture = getAsset(token[1]);
					offset.x += sizes;
				} else {
					// Any other key is read as a count: "3:apple" draws three apple images side by
					// side, moving x by 3 * 40 = 120 at the default size. A non-numeric or zero
					// count draws nothing.
					int tempNum = 0;
					int.TryParse(token[0],out tempNum);

					if(tempNum > 0) {
						isContainer = true;
						for(int x1=0; x1 < tempNum; x1++) {
							newobj = NGUITools.AddChild(table, basetexture);
							newobj.transform.localPosition = offset;
							newobj.transform.name = token[1];
							((UITexture) newobj.GetComponent("UITexture")).mainTexture = getAsset(token[1]);
							offset.x += sizes;
						}
					}
				}
			} else {
				// A bare name draws one image of that asset.
				newobj = NGUITools.AddChild(table, basetexture);
				newobj.transform.localPosition = offset;
				newobj.transform.name = content;
				((UITexture) newobj.GetComponent("UITexture")).mainTexture = getAsset(content);
				offset.x += sizes;
			}
        }
        // Hides the template so it does not show among its clones.
        basetexture.SetActive(false);

        /// Done parsing strings

        /// Setup the dogs images and textures

        q = lesson[round].data["answer"];

		string[] answerCode = q[0].Split(':');
		Transform imageSpace = dogs[0].FindChild("Image_layer");
        // "text:five" shows the label and hides the image, "N:name" shows N copies of the asset,
        // and a bare name shows one full-size image.
        if (answerCode.Length > 1) {

            if (answerCode[0] == "text") {
                label = (TextMesh)dogs[0].FindChild("Label").GetComponent("TextMesh");
                label.text = answerCode[1];
                imageSpace.gameObject.SetActive(false);
			} else {

				imageSpace.gameObject.SetActive(true);
				int numItems = 0;
				int.TryParse(answerCode[0],out numItems);
				if(numItems > 0) {
					// For N copies each is scaled to 1/N; e.g. N = 4 gives scale 0.25 and x = -0.5
					// + 0.125 = -0.375.
					imageSpace.transform.localScale = new Vector3(1f/numItems, 1f/numItems, .01f);
					imageSpace.transform.localPosition = new Vector3(-.5f+.5f/numItems,imageSpace.transform.localPosition.y,imageSpace.transform.localPosition.z);
					imageSpace.renderer.material.mainTexture = getAsset(answerCode[1]);
					label.text = string.Empty;

					// Copies 1 to N-1 are cloned from the image layer, parented to the dog and
					// moved along their own x by x1 * 0.2 / N; for N = 4 that is 0.05, 0.1 and
					// 0.15.
					for(int x1=1; x1 < numItems; x1++) {
						GameObject tempObj = (GameObject) GameObject.Instantiate(imageSpace.gameObject, imageSpace.position, Quaternion.identity);
						tempObj.transform.parent = dogs[0].transform;
						tempObj.transform.localScale = new Vector3(1f/numItems, 1f/numItems, .01f);
						// Tagged so the cleanup pass at the start of the next draw destroys these
						// copies.
						tempObj.tag = "Cleanup";
						tempObj.transform.Translate(x1*.2f/numItems,0,0);
					}
				}
			}
        } else {
            // Resets scale and centres x at 0, undoing any count layout left from an earlier
            // question.
            imageSpace.gameObject.SetActive(true);
            imageSpace.transform.localScale = new Vector3(1f, 1f, .01f);
            imageSpace.transform.localPosition = new Vector3(0f, imageSpace.transform.localPosition.y, imageSpace.transform.localPosition.z);
            imageSpace.renderer.material.mainTexture = getAsset(answerCode[0]);
            label.text = string.Empty;
        }

        /// Fill in the Distractors

        int distractorCount = Int32.Parse(lesson[round].data["def"][0]);
        for (int x1 = 1; x1 < 5; x1++) {
            if (x1 <= distractorCount) {
                dogs[x1].gameObject.SetActive(true);
                imageSpace = dogs[x1].FindChild("Image_layer");

                q = lesson[round].data["distractor" + x1];
                answerCode = q[0].Split(':');

                label = (TextMesh)dogs[x1].FindChild("Label").GetComponent("TextMesh");


                if (answerCode.Length > 1) {
                    if (answerCode[0] == "text") {
                        label.text = answerCode[1];
                        imageSpace.gameObject.SetActive(false);
                    } else {
                        imageSpace.gameObject.SetActive(true);
                        int numItems = 0;
                        int.TryParse(answerCode[0], out numItems);
                        if (numItems > 0) {
                            imageSpace.transform.localScale = new Vector3(1f / numItems, 1f / numItems, .01f);
                            imageSpace.transform.localPosition = new Vector3(-.5f + .5f / numItems, imageSpace.transform.localPosition.y, imageSpace.transform.localPosition.z);
                            imageSpace.renderer.material.mainTexture = getAsset(answerCode[1]);
                            label.text = string.Empty;

                            for (int x2 = 1; x2 < numItems; x2++) {
                                GameObject tempObj = (GameObject)GameObject.Instantiate(imageSpace.gameObject, imageSpace.position, Quaternion.identity);
                                tempObj.transform.parent = dogs[x1].transform;
                                tempObj.transform.localScale = new Vector3(1f / numItems, 1f / numItems, .01f);
                                tempObj.tag = "Cleanup";
                                tempObj.transform.Translate(x2 * .2f / numItems, 0, 0);
                            }
                        }
                    }
                } else {

                    imageSpace.gameObject.SetActive(true);
                    imageSpace.transform.localScale = new Vector3(1f, 1f, .01f);
                    imageSpace.transform.localPosition = new Vector3(0f, imageSpace.transform.localPosition.y, imageSpace.transform.localPosition.z);
                    imageSpace.renderer.material.mainTexture = getAsset(answerCode[0]);
                    label.text = string.Empty;
                }
            } else {
                dogs[x1].gameObject.SetActive(false);
            }
        }

        /// Done with the dogs
    }
	/// <summary>
	/// Unknown names fall back to the template's current texture, so a missing asset draws as the
	/// template image rather than failing.
	/// </summary>
	private Texture2D getAsset(string s) {
		if(AssetTextures.ContainsKey(s)) {
			return AssetTextures[s];
		}
		return (Texture2D) basetexture.GetComponent<UITexture>().mainTexture;
	}

    /// <summary>
    /// Flattens the parseField output of each entry, in order, into one list.
    /// </summary>
    private List<string> parseContent(List<string> content) {
        List<string> returnParse = new List<string>();
        int x1 = 0;

        foreach (string s in content) {
            returnParse.AddRange(parseField(s));
        }

        return returnParse;
    }

    /// <summary>
    /// "3:cat" gives ["", "cat", "cat", "cat"], "cat" gives ["", "cat"] and "text:hi" gives ["hi"]
    /// with no leading empty entry. Any other keyword key gives only [""].
    /// </summary>
    private List<string> parseField(string inData) {
        List<string> returndata;
        if (inData.IndexOf(":") > -1) {
            returndata = new List<string>();
            returndata.Add(string.Empty);

            string[] token = inData.Split(':');

            // The key counts as a number only if its first character is a digit; the whole key is
            // then parsed as the count.
            if ("0123456789".IndexOf(token[0][0]) > -1) {

                int tempNum;
                int.TryParse(token[0], out tempNum);

                if (tempNum > 0) {
                    for (int x1 = 0; x1 < tempNum; x1++) {
                        returndata.Add(token[1]);
                    }
                }
            } else {

                switch (token[0]) {
                    case "text":
                        List<string> re = new List<string>();
                        re.Add(token[1]);
                        return re;

                }
            }
        } else {
            List<string> re = new List<string>();
            re.Add(string.Empty);
            re.Add(inData);
            return re;
        }
        return returndata;
    }
}
