/*
 * Builds and moves the stack of floors for one level and turns ball contact into score. On a
 * start-game event it clears the old stack and builds columns and floors, either from a fixed list
 * of floor models and angles or from random picks. Each floor's height goes into model.ruler and
 * its animator into floorAni, in the same order. Rotate and fall events turn and shift the tower.
 * Fall and breakdown events break the topmost remaining floor, play its animation, drop its ruler
 * entry and add to the score before raising scoreDelegate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Tower : MonoBehaviour {

    /// <summary>
    /// Fixed local pose the tower returns to on Reset.
    /// </summary>
    private const float TOWER_X_BOUND = 6.42f;

    private const float TOWER_Y_BOUND = 10.5f;

    private const float TOWER_Z_BOUND = -27.0f;

    /// <summary>
    /// Vertical spacing of columns; floor i sits at -i * 1.8, so the first floor (i = 2) is at
    /// -3.6.
    /// </summary>
    private const float COLUMN_HEIGHT = 1.8f;

    public Transform trans;

    public GameObject columns;

    public GameObject column;

    public GameObject bottom;

    private int floors;

    private DataModel model;

    /// <summary>
    /// Animators for the built floors in build order; index 0 is the floor at i = 2.
    /// </summary>
    private List<FloorAnimator> floorAni = new List<FloorAnimator>();

    private List<GameObject> floorGo = new List<GameObject>();

    private float sumDistance = 0.0f;

    private bool start = false;

    /// <summary>
    /// Init must run only once, because each call adds another set of delegate subscriptions.
    /// </summary>
    void Start() {
        Init();
        Reset();
    }
	
	void Update () {
	
	}

    void FixedUpdate() {
        
    }

    public void Init() {
        model = SingleInstance<DataModel>.Instance;
        model.rotateDelegate += new DataModel.RotateDelegate(OnRotate);
        model.startGameDelegate += new DataModel.StartGameDelegate(OnStartGame);
        model.ballFallingDelegate += new DataModel.BallFallingDelegate(OnFalling);
        model.breakdownDelegate += new DataModel.BreakdownDelegate(OnBreakdown);
    }

    public void Reset() {
        start = false;
        trans.transform.localPosition = new Vector3(TOWER_X_BOUND, TOWER_Y_BOUND, TOWER_Z_BOUND);
        trans.transform.localEulerAngles = Vector3.zero;
        trans.transform.localScale = Vector3.one;
    }

    private void OnStartGame(string levelId) {
        Reset();
        CreateLevel(levelId);
       
    }

    private void OnRotate(float rotate) {
        trans.localEulerAngles += new Vector3(0, rotate, 0);
    }

    /// <summary>
    /// Moves the tower opposite to the ball's travel. When breakFloor is set, it then checks
    /// whether the ball has passed below the topmost remaining floor.
    /// </summary>
    private void OnFalling(float transY,Vector3 distance,bool breakFloor) {
        trans.Translate(-distance);
        if (!breakFloor) {
            return;
        }
        lock (model.ruler) {
            if (model.ruler.Count > 0) {
                // With the acceleration buff the ball's y is taken 0.3 higher, so it must be 0.3
                // further below the floor line before the floor breaks.
                float currentY = model.haveAccelerateBuff ? model.ballY + 0.3f : model.ballY;
                // The floor line is its ruler height plus the tower's current y, because the tower
                // itself moves with each fall.
                if (currentY < (model.ruler.First.Value + trans.localPosition.y)) {
                    float floorY = model.ruler.First.Value - 0.1f;
                    // Maps the height back to floorAni index i - 2. For i = 2: -3.6 - 0.1 = -3.7,
                    // / 1.8 = -2.06, truncated to -2, plus 2 is 0, negated 0. The 0.1 offset keeps
                    // float error from truncating toward the floor above.
                    int aniIndex = -((int)(floorY / COLUMN_HEIGHT) + 2);
                    // Unity's bool conversion skips an animator that is null or destroyed.
                    if (floorAni[aniIndex]) {
                        model.breakFloorName = floorAni[aniIndex].name;
                        floorAni[aniIndex].PlayAnimator(false);
                        model.ruler.RemoveFirst();
                        // Without the buff each break scores breakCount * level, so a streak
                        // grows: at level 3 a breakCount of 4 scores 12.
                        if (!model.haveAccelerateBuff) {
                            model.breakCount++;
                            model.floorScore = model.breakCount * model.currentLevel;
                        } else {
                            // With the buff the multiplier is accelerateNotCollider instead. After
                            // Define.ACCELERATE_FLOOR buffed floors the buff ends, and the
                            // counters return to 1, 0 and Define.BREAK_COUNT.
                            model.accelerateNotCollider++;
                            model.floorScore = model.currentLevel * model.accelerateNotCollider;
                            model.accelerateFloor++;
                            if (model.accelerateFloor == Define.ACCELERATE_FLOOR) {
                                model.accelerateNotCollider = 1;
                                model.accelerateFloor = 0;
                                model.haveAccelerateBuff = false;
                                model.breakCount = Define.BREAK_COUNT;
                            } 
                        }
                        model.sumScore += model.floorScore;
                        model.falledFloor++;
                        model.scoreDelegate();
                        // floorNames stays in step with ruler by dropping its first entry with
                        // each broken floor.
                        model.floorNames.RemoveAt(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Breaks the topmost remaining floor without any height check, playing the animator with true
    /// instead of false.
    /// </summary>
    private void OnBreakdown() {
        lock (model.ruler) {
            if (model.ruler.Count > 0) {
                float floorY = model.ruler.First.Value - 0.1f;
                int aniIndex = -((int)(floorY / COLUMN_HEIGHT) + 2);
                if (floorAni[aniIndex]) {
                    model.breakFloorName = floorAni[aniIndex].name;
                    floorAni[aniIndex].PlayAnimator(true);
                    model.ruler.RemoveFirst();
                    // A breakdown scores a flat level value and leaves breakCount alone. With the
                    // buff active it uses the same multiplier and expiry as OnFalling.
                    model.floorScore = model.currentLevel;
                    model.falledFloor++;
                    if (model.haveAccelerateBuff) {
                        model.floorScore = model.currentLevel * model.accelerateNotCollider;
                        model.accelerateFloor++;
                        if (model.accelerateFloor == Define.ACCELERATE_FLOOR) {
                            model.accelerateNotCollider = 1;
                            model.accelerateFloor = 0;
                            model.haveAccelerateBuff = false;
                            model.breakCount = Define.BREAK_COUNT;
                        }
                    }
                    model.sumScore += model.floorScore;
                    model.scoreDelegate();
                    model.floorNames.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Builds the fixed layout: one floor per specialLevels entry, using its model id and angle in
    /// order.
    /// </summary>
    private void CreateSpecialLevel(LevelConfig levelConfig) {
        Clear();
        List<string> floorNames = new List<string>();
        List<float> floorRotate = new List<float>();
        foreach (var item in levelConfig.specialLevels) {
            floorNames.Add(item.modelId);
            floorRotate.Add(item.angle);
        }

        int temNum = 0;
        float rate = levelConfig.temRate;
        System.Random random = new System.Random();
        floors = floorNames.Count;
        model.levelFloor = floors;
        // Redraws until the index differs from model.colorIndex, the last pick. The same index
        // then colors the background, columns, floors and bottom.
        int index = random.Next(model.safeColors.Count);
        while (index == model.colorIndex) {
            index = random.Next(model.safeColors.Count);
        }
        model.colorIndex = index;
        GameObject sceneBack = GameObject.Find("Scene/Background");
        Background back = sceneBack.GetComponent<Background>();
        back.Play(index);
        // Starting at 1 makes floor names begin at 2 here, while CreateNormalLevel starts at 0 so
        // its names begin at 1.
        model.floorIndex = 1;
        // Builds floors + 2 columns: the first two (i = 0, 1) are bare, and each later one gets a
        // floor. With 10 floors, columns run from y 0 to -19.8.
        for (int i = 0; i < floors + 2; i++) {
            GameObject go = NGUITools.AddChild(columns.gameObject, column);
            go.SetActive(true);
            go.transform.localPosition = new Vector3(0, -i * COLUMN_HEIGHT, 0);
            MeshRenderer columnRenderer = go.transform.GetChild(0).GetComponent<MeshRenderer>();
            columnRenderer.materials[0].color = model.towerColors[index];
            if (i < 2) {
                continue;
            }
            string floorName = floorNames[i - 2];
            // The first floor is the 101 model at angle 0, replacing the first configured entry.
            if (i == 2) {
                floorName = "101";
            }
            model.floorNames.Add(floorName);
            GameObject floor = SingleInstance<ResourceManager>.Instance.InstanceObj(floorName);
            floor.SetActive(true);
            floor.name = (++model.floorIndex).ToString();
            floor.transform.parent = go.transform;
            floor.transform.localPosition = Vector3.zero;
            floor.transform.localEulerAngles = new Vector3(0, i == 2 ? 0 : floorRotate[i - 2], 0);
            // Items can appear only on floors with i from 4 to floors - 4, and only up to
            // itemNumLimit. Next(1, 100) returns 1 to 99, so a temRate of 10 passes for 10 of 99
            // values.
            if (temNum < levelConfig.itemNumLimit && i > 3 && i < floors - 3) {
                int probability = random.Next(1,100);
                if (probability <= rate) {
                    temNum++; 
                    int angle = random.Next(360);
                    GameObject buffModel = SingleInstance<ResourceManager>.Instance.InstanceObj("daojuluobo");
                    buffModel.transform.parent = floor.transform;
                    buffModel.name = Define.RADISH;
                    // Places the item on a circle of radius 0.95 around the floor's center at a
                    // random whole-degree angle, 0.3 above the floor.
                    float x = 0.95f * Mathf.Cos(angle * Mathf.PI / 180);
                    float z = 0.95f * Mathf.Sin(angle * Mathf.PI / 180);
                    buffModel.transform.localPosition = new Vector3(x, 0.3f, z);
                }
            }
            FloorAnimator animator = floor.GetComponent<FloorAnimator>();
            animator.Init(index);
            floorAni.Add(animator);
            // AddFirst on an empty list and AddLast afterwards both append, so ruler lists heights
            // in build order from the top floor down: -3.6, -5.4, and so on.
            if (model.ruler.Count == 0) {
                model.ruler.AddFirst(-i * COLUMN_HEIGHT);
            } else {
                model.ruler.AddLast(-i * COLUMN_HEIGHT);
            }
            floorGo.Add(floor);
        }
        //消滅區和開始區中間的柱子
        GameObject endGo = NGUITools.AddChild(columns.gameObject, column);
        endGo.SetActive(true);
        endGo.transform.localPosition = new Vector3(0, -((floors + 1) * COLUMN_HEIGHT + 0.9f), 0);
        MeshRenderer endColumn = endGo.transform.GetChild(0).GetComponent<MeshRenderer>();
        endColumn.materials[0].color = model.towerColors[index];
        //最后一层的底板
        GameObject bottomGo = NGUITools.AddChild(columns.gameObject, this.bottom);
        bottomGo.SetActive(true);
        bottomGo.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT), 0);
        bottomGo.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        MeshRenderer bottom = bottomGo.GetComponent<MeshRenderer>();
        bottom.materials[0].color = model.safeColors[index];
    }

    /// <summary>
    /// Builds a random layout: the floor count is drawn from minFloor to maxFloor inclusive, and
    /// each floor model comes from the level's model list.
    /// </summary>
    private void CreateNormalLevel(LevelConfig levelConfig) {
        Clear();
        int temNum = 0;
        float rate = levelConfig.temRate;
        System.Random random = new System.Random();
        // maxFloor + 1 because the upper bound of Next is exclusive.
        floors = random.Next(levelConfig.minFloor, levelConfig.maxFloor + 1);
        model.levelFloor = floors;
        ModelConfig listModels = SingleInstance<ModelXml>.Instance.dicModels[levelConfig.modelListId];
        if (listModels == null) {
            return;
        }
        int index = random.Next(model.safeColors.Count);
        while (index == model.colorIndex) {
            index = random.Next(model.safeColors.Count);
        }
        model.colorIndex = index;
        GameObject sceneBack = GameObject.Find("Scene/Background");
        Background back = sceneBack.GetComponent<Background>();
        back.Play(index);
        model.floorIndex = 0;
        string preFloorName = string.Empty;
        for (int i = 0; i < floors + 2; i++) {
            GameObject go = NGUITools.AddChild(columns.gameObject, column);
            go.SetActive(true);
            go.transform.localPosition = new Vector3(0, -i * COLUMN_HEIGHT, 0);
            MeshRenderer columnRenderer = go.transform.GetChild(0).GetComponent<MeshRenderer>();
            columnRenderer.materials[0].color = model.towerColors[index];
            if (i < 2) {
                continue;
            }
            string floorName = listModels.modelList[random.Next(listModels.count)];
            if (i == 2) {
                floorName = "101";
            } else {
                // Redraws until the model differs from the previous floor's, so no two adjacent
                // floors repeat; the second floor is compared against the fixed first model.
                while (floorName.Equals(preFloorName)) {
                    floorName = listModels.modelList[random.Next(listModels.count)];
                }
            }
            preFloorName = floorName;
            model.floorNames.Add(preFloorName);
            GameObject floor = SingleInstance<ResourceManager>.Instance.InstanceObj(floorName);
            floor.SetActive(true);
            floor.name = (++model.floorIndex).ToString();
            floor.transform.parent = go.transform;
            floor.transform.localPosition = Vector3.zero;
            // Every floor after the first gets a random whole-degree rotation from 0 to 359.
            floor.transform.localEulerAngles = new Vector3(0, i == 2 ? 0 : random.Next(360), 0);
            // Item floors here run from i = 3 to floors - 9, keeping items off the last floors.
            if (temNum < levelConfig.itemNumLimit && i > 2 && i < floors-8) {
                int probability = random.Next(1,100);
                if (probability <= rate) {
                    temNum++;
                    int angle = random.Next(360);
                    GameObject buffModel = SingleInstance<ResourceManager>.Instance.InstanceObj("daojuluobo");
                    buffModel.transform.parent = floor.transform;
                    buffModel.name = Define.RADISH;
                    float x = 0.95f * Mathf.Cos(angle * Mathf.PI / 180);
                    float z = 0.95f * Mathf.Sin(angle * Mathf.PI / 180);
                    buffModel.transform.localPosition = new Vector3(x, 0.3f, z);
                }
            }
            FloorAnimator animator = floor.GetComponent<FloorAnimator>();
            animator.Init(index);
            floorAni.Add(animator);
            if (model.ruler.Count == 0) {
                model.ruler.AddFirst(-i * COLUMN_HEIGHT);
            } else {
                model.ruler.AddLast(-i * COLUMN_HEIGHT);
            }
            floorGo.Add(floor);
        }
        //消滅區和開始區中間的柱子
        GameObject endGo = NGUITools.AddChild(columns.gameObject, column);
        endGo.SetActive(true);
        endGo.transform.localPosition = new Vector3(0, -((floors + 1) * COLUMN_HEIGHT + 0.9f), 0);
        MeshRenderer endColumn = endGo.transform.GetChild(0).GetComponent<MeshRenderer>();
        endColumn.materials[0].color = model.towerColors[index];
        //最后一层的底板
        GameObject bottomGo = NGUITools.AddChild(columns.gameObject, this.bottom);
        bottomGo.SetActive(true);
        bottomGo.transform.localPosition = new Vector3(0, -((floors+2) * COLUMN_HEIGHT),0);
        bottomGo.transform.localEulerAngles = new Vector3(0f,0f,0f);
        MeshRenderer bottom = bottomGo.GetComponent<MeshRenderer>();
        bottom.materials[0].color = model.safeColors[index];
    }

    /// <summary>
    /// Chooses the fixed layout only when the level is not random and has a configId; otherwise the
    /// floors are randomized.
    /// </summary>
    private void CreateLevel(string levelId) {
        Clear();
        LevelConfig levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];
        if (levelConfig == null) {
            return;
        }
        if (!levelConfig.isRandom&&!String.IsNullOrEmpty(levelConfig.configId)) {
            CreateSpecialLevel(levelConfig);
        } else {
            CreateNormalLevel(levelConfig);
        }
    }

    /// <summary>
    /// Empties the per-level lists and the ruler together and destroys all column children, so the
    /// paired lists start aligned for the next build.
    /// </summary>
    private void Clear() {
        floorGo.Clear();
        floorAni.Clear();
        model.ruler.Clear();
        model.floorNames.Clear();
        NGUITools.DestroyChildren(columns.transform);
    }
}
