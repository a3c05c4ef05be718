/*
 * Runs a two-phase counting game. For a chosen animal, each letter of its name becomes a
 * subtraction question answered with number buttons, and each right answer reveals a footprint
 * mark and a letter sign. Once every letter is done, three pictures appear and the player picks
 * the animal. generateAnimal starts a set, putQ poses each question, the click handlers judge
 * answers, and particle-effect callbacks chain back into putQ or the next set. Every handler reads
 * the shared fields canClick, clicked, result, questionsAsked and animalIndex, so putQ must pose a
 * question before clicks count.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Sound;

public class AnimalTrackerGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip badFX;
    public AudioClip goodFX;

    private SoundManager sManager;

    private SoundClip badFXClip;
    private SoundClip goodFXClip;

    public string[] animalNames;
    public GameObject[] numberButtons;
    public ObjectSequence[] footprints;
    public ObjectSequence[] animalPictures;
    public GameObject[] letterSings;
    public ObjectSequence nr1Sprite;
    public ObjectSequence nr2Sprite;
    public ObjectSequence resultSprite;
    public ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// Buttons or pictures already clicked for the current question. putQ replaces the list, so
    /// each target is judged once per question and repeated wrong clicks on the same button cost
    /// only one life.
    /// </summary>
    private List<GameObject> clicked;

    private Randomizer resultRandom;
    private Randomizer nr2Random;
    private Randomizer footprintRandom;
    private Randomizer letterRandom;

    private bool canClick;
    private int result;

    /// <summary>
    /// Number of animals the player must identify before the game is won.
    /// </summary>
    [ReadOnly]
    public int toAskSets = 2;

    [ReadOnly]
    public int setsAsked;

    /// <summary>
    /// Calculation strings posed for the current animal, used to avoid repeats. generateAnimal
    /// clears it, so a sum can recur for a later animal.
    /// </summary>
    private List<string> generatedCalculations = new List<string>();

    /// <summary>
    /// Index of the current animal. It selects the name in animalNames and is the child index used
    /// on every footprint and picture sequence.
    /// </summary>
    private int animalIndex = -1;

    private char[] animalLetters;

    /// <summary>
    /// Count of questions posed for the current animal. putQ increments it right after posing, so
    /// while answering, the current question's index is questionsAsked - 1.
    /// </summary>
    private int questionsAsked;

    // Start is called before the first frame update
    void Start()
    {

        SoundManager.reset();

        sManager = SoundManager.getInstance();

        badFXClip = sManager.addSound(badFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");


        foreach (GameObject go in numberButtons)
        {
            go.AddComponent<MouseEventSystem>().MouseEvent += doButtonClick;
        }

        // result is drawn with bounds 0 and 8 and nr2 with bounds 1 and 5. putQ derives nr1 =
        // result + nr2 and rejects any nr1 above 9.
        resultRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0,8);
        nr2Random = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, 5);
        // The animal is picked as a child index of the first footprint sequence, so animalNames
        // must be ordered to match those children.
        footprintRandom = new Randomizer(footprints[0].children);

        generateAnimal();
    }


    void generateAnimal()
    {

        // Resetting this makes putQ start again from the first letter and the first footprint.
        questionsAsked = 0;

        Debug.Log("Showing set!");

        foreach (ObjectSequence footprint in footprints)
        {
            footprint.gameObject.SetActive(true);
        }

        for(int i=0;i< animalPictures.Length;i++)
        {
            animalPictures[i].gameObject.SetActive(false);
        }

        nr1Sprite.transform.parent.gameObject.SetActive(true);
        numberButtons[0].transform.parent.gameObject.SetActive(true);

        generatedCalculations = new List<string>();

        animalIndex = footprintRandom.getRandom();

        animalLetters = animalNames[animalIndex].ToCharArray();

        // Revealed letters are drawn from this randomizer, so the signs show the name's letters in
        // the order it yields, not necessarily left to right.
        letterRandom = new Randomizer( animalLetters);

        for (int i = 0; i <footprints.Length; i++)
        {
            ObjectSequence footprint = footprints[i];

            // There is one footprint per letter: a five-letter name uses footprints 0 to 4 and
            // hides the rest. Each used footprint shows this animal's print with its first child,
            // the mark, hidden until its question is posed.
            if(i< animalLetters.Length)
            {
                footprint.setCurrentChildIndex(animalIndex);
                footprint.CurrentChild.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                footprint.gameObject.SetActive(false);
            }
        }

        foreach (GameObject letterSign in letterSings)
        {
            letterSign.SetActive(false);
        }

        Debug.Log(animalNames[animalIndex]+"(" + animalLetters.Length+")");

        putQ();
    }

    void doButtonClick(GameObject target, MouseEventType type)
    {

        // Only DOWN events count, and only while canClick is set. putQ sets it; a correct answer
        // or running out of lives clears it.
        if (type == MouseEventType.DOWN && canClick)

        {
            if (clicked.Contains(target))
            {
                return;
            }

            clicked.Add(target);

            // Buttons are matched by object name, e.g. result 3 expects the object named
            // "button3".
            if (target.name == "button" + result)
            {
                Debug.Log("good click");

                sManager.Play(goodFXClip);

                // putQ has already incremented questionsAsked, so the sign for the current
                // question is at questionsAsked - 1.
                GameObject currentSign = letterSings[questionsAsked -1];

                currentSign.SetActive(true);

                showLetterOnSign(currentSign, animalLetters[letterRandom.getRandom()].ToString());

                ParticleSystemCleaner goodEffect =  Instantiate(goodEffectPrefab,currentSign.transform.position,Quaternion.identity);

               

                // The next question is posed only when the effect finishes. canClick stays false
                // until then, so no answers are taken in between.
                goodEffect.ParticleSystemDone += doneGoodEffect;

                resultSprite.gameObject.SetActive(true);
                canClick = false;

                return;
            }

            Debug.Log("bad click");

            sManager.Play(badFXClip);

            // decreaseLifes returns the lives left; at zero, input is locked before the game ends.
            if(lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                this.die(0);
            }

           
        }
    }

  

    void doneGoodEffect(ParticleSystemEvent target)
    {
        putQ();
    }

    /// <summary>
    /// Each child of the sign is named after a letter. Only the child whose lowercased name equals
    /// character stays active; all others are hidden.
    /// </summary>
    void showLetterOnSign(GameObject sign,string character)
    {
        Debug.Log("Trying to show:"+ character);

        foreach (Transform go in sign.transform)
        {
            if(go.gameObject.name.ToLower()== character)
            {
                go.gameObject.SetActive(true);
            }
            else
            {
                go.gameObject.SetActive(false);
            }
        }

    }




    void putQ()
    {
        // A fresh list lets every button be clicked again for the new question, and the same list
        // then serves the picture phase.
        clicked = new List<GameObject>();

        // Once every letter has had a question, e.g. questionsAsked is 5 for a five-letter name,
        // the set switches to picking the picture.
        if (questionsAsked >= animalLetters.Length)
        {
            Debug.Log("First phase done!");

            putQAnimalPictures();
           
            return;
        }

        int nr1 = -1;
        int nr2 = -1;
        result = -1;

        string toAdd = "";

        bool done = false;

        // Draws until the equation fits single digits and is new. For example, result 4 and nr2 3
        // give "7-3=4", while result 7 and nr2 4 give nr1 11, which is rejected and redrawn.
        while (!done)
        {
            done = true;

            result = resultRandom.getRandom();

            nr2 = nr2Random.getRandom();

            nr1 = result + nr2;

            toAdd = nr1 + "-" + nr2 + "=" + result;

            // nr1 and nr2 must lie in 1..9, and only result may be 0.
            if (!isNumberGood(nr1) || !isNumberGood(nr2) || !isNumberGood(result,true) )
            {
                done = false;
                continue;
            }

            if (generatedCalculations.Contains(toAdd))
            {
                done = false;
                continue;
            }


        }

        generatedCalculations.Add(toAdd);

        Debug.Log(toAdd);

        // Each sequence's child index equals the digit it shows; the result stays hidden until it
        // is answered correctly.
        nr1Sprite.setCurrentChildIndex(nr1);
        nr2Sprite.setCurrentChildIndex(nr2);
        resultSprite.setCurrentChildIndex(result);
        resultSprite.gameObject.SetActive(false);
        canClick = true;

        // Reveals the mark on this letter's footprint before questionsAsked moves on.
        footprints[questionsAsked].CurrentChild.transform.GetChild(0).gameObject.SetActive(true);

        questionsAsked++;


    }

    void putQAnimalPictures() {

        nr1Sprite.transform.parent.gameObject.SetActive(false);
        numberButtons[0].transform.parent.gameObject.SetActive(false);

        // Decoys are drawn from the picture children with the correct animal blocked, then
        // shuffled together with it so the correct picture's slot varies.
        Randomizer pictureSetRandom = new Randomizer(animalPictures[0].children);

        pictureSetRandom.randomRule.addBlock(animalIndex);

        int[] numbersToSelct = new int[3] { pictureSetRandom.getRandom(),pictureSetRandom.getRandom(),animalIndex};

        ArrayUtils.randomize(ref numbersToSelct);

        for(int i=0;i< animalPictures.Length;i++)
        {
            animalPictures[i].setCurrentChildIndex(numbersToSelct[i]);
            animalPictures[i].gameObject.SetActive(true);

            // GetOrAdd keeps one event component per picture, and the handler is taken off before
            // it is added, so later sets call it once per click.
            MouseEventSystem pictureEvents = animalPictures[i].gameObject.GetOrAddComponent<MouseEventSystem>();
            pictureEvents.MouseEvent -= animalPictureClick;
            pictureEvents.MouseEvent += animalPictureClick;
        }
        canClick = true;
    }

    /// <summary>
    /// The clicked picture's current child index is compared with animalIndex; a match plays the
    /// effect whose callback is GoodEffectDone.
    /// </summary>
    void animalPictureClick(GameObject gameObjectTarget, MouseEventType type)
    {
      
        if(type == MouseEventType.DOWN && canClick)
        {
            ObjectSequence targetSeq = gameObjectTarget.GetComponent<ObjectSequence>();

            if (clicked.Contains(gameObjectTarget))
            {
                return;
            }

            clicked.Add(gameObjectTarget);

            if(targetSeq.CurrentChildIndex == animalIndex)
            {
                sManager.Play(goodFXClip);

                Debug.Log("Good end game!");
                canClick = false;
                ParticleSystemCleaner effect = Instantiate(goodEffectPrefab,gameObjectTarget.transform.position,Quaternion.identity);

                effect.ParticleSystemDone += GoodEffectDone;

            }
            else
            {
                Debug.Log("Bad click!");

                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }

    void GoodEffectDone (ParticleSystemEvent target)
    {
        setsAsked++;

        // With toAskSets 2, the first win gives setsAsked 1 and a new animal; the second gives 2
        // and die(1).
        if (setsAsked < toAskSets)
        {
            generateAnimal();
            return;
        }

        die(1);

    }

    /// <summary>
    /// Accepts 0..9, with 0 allowed only when canBeZero is true. For example, isNumberGood(0) is
    /// false, isNumberGood(0, true) is true and isNumberGood(10) is false.
    /// </summary>
    bool isNumberGood(int number,bool canBeZero=false)
    {
        if (number < 0) return false;
        if (number > 9) return false;
        if (number == 0 && !canBeZero) return false;

        return true;
    }
}
