/*
 * Shows an arithmetic puzzle in which three digits from 1 to 9, joined by two random operators,
 * must be adjusted to reach a target. OnEnable builds the target from one hidden random set of
 * digits and then shows a fresh set. The player steps digits through NumButtonClicked.
 * SureButtonClicked compares CountNowFinalNum with the target, messages the GameController and
 * hides the panel, so the next activation builds a new puzzle.
 */
using UnityEngine;

public class MathGameUI : MonoBehaviour {

    public int[] nums;

    public UILabel[] numText;

    public UILabel mark1;
    public UILabel mark2;

    public int finalNum;
    public UILabel finalNumText;

    public string winCallFuc;
    public string loseCallFuc;

    public GameObject sureButton;

    void OnEnable() {
        string[] marks = new string[]{ "+","-","*"};

        mark1.text = marks[Random.Range(0,3)];
        mark2.text = marks[Random.Range(0, 3)];

        // nums and numText must each hold at least three entries.
        for (int i = 0; i < 3; i++) {
            nums[i] = Random.Range(1,10);
        }

        // The target comes from digits the player never sees. The operators stay the same and
        // every digit from 1 to 9 is reachable, so the target always has a solution.
        finalNum = CountNowFinalNum();
        finalNumText.text = finalNum.ToString();

        for (int i = 0; i < 3; i++) {
            nums[i] = Random.Range(1,10);
            numText[i].text = nums[i].ToString();
        }

        sureButton.GetComponent<TweenRotation>().ResetToBeginning();

    }

    public void NumButtonClicked(GameObject numButtonClicked) {
        // The button's name is the digit index, 0 to 2. Stepping runs 1 to 9 and wraps from 9 back
        // to 1, so 0 never appears.
        int numIndex = int.Parse(numButtonClicked.name);

        nums[numIndex] ++;
        if (nums[numIndex] >= 10) {
            nums[numIndex] = 1;
        }

        numText[numIndex].text = nums[numIndex].ToString();
    }

    private int CountNowFinalNum() {
        int nowFinalNum = 0;

        //如果第二个运算符是*的时候。
        if (mark2.text == "*") {
            // A trailing * binds before the first operator, so 7 - 2 * 3 gives 7 - 6 = 1.
            nowFinalNum = nums[1] * nums[2];

            switch (mark1.text)
            {
                case "+":
                    nowFinalNum = nums[0] + nowFinalNum;
                    break;
                case "-":
                    nowFinalNum = nums[0] - nowFinalNum;
                    break;
                case "*":
                    nowFinalNum = nums[0] * nowFinalNum;
                    break;
            }

        }
        //否则
        else
        {
            // Otherwise evaluation runs left to right, which matches precedence because a leading
            // * already binds first; for example, 2 * 3 - 4 gives 2.
            switch (mark1.text)
            {
                case "+":
                    nowFinalNum = nums[0] + nums[1];
                    break;
                case "-":
                    nowFinalNum = nums[0] - nums[1];
                    break;
                case "*":
                    nowFinalNum = nums[0] * nums[1];
                    break;
            }

            if (mark2.text == "+")
            {
                nowFinalNum += nums[2];
            }
            else {
                // mark2 can only be - here, because * is handled in the first branch.
                nowFinalNum -= nums[2];
            }
        }

        return nowFinalNum;
    }

    public void SureButtonClicked() {
        if (CountNowFinalNum() == finalNum)
        {
            NGUITools.PlaySound(Resources.Load("Sound/Success") as AudioClip);
            // SendMessage calls the method named by winCallFuc or loseCallFuc on the tagged
            // object. If no object has that tag, FindGameObjectWithTag returns null and this call
            // throws.
            GameObject.FindGameObjectWithTag("GameController").SendMessage(winCallFuc);
        }
        else {
            NGUITools.PlaySound(Resources.Load("Sound/Fail") as AudioClip);
            GameObject.FindGameObjectWithTag("GameController").SendMessage(loseCallFuc);
        }
        // Hiding the panel makes the next OnEnable roll a new puzzle.
        this.gameObject.SetActive( false );
    }
}
