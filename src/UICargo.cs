/*
 * Shows a cargo count on the attached UILabel. Awake finds the scene's MinigameController and,
 * unless a reference was set in the inspector, looks up a CargoHold for an Airport job or a
 * TrainCargoGameController for a Train job. Each frame the label shows the hold's cargo, or else
 * the train controller's Sucess value.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UICargo : MonoBehaviour {

    public CargoHold cargoHold;
    public TrainCargoGameController trainCargo;

    private UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();

        MinigameController minigame = FindObjectOfType(typeof(MinigameController)) as MinigameController;
        if (minigame)
        {
            // Job types other than Airport and Train look nothing up, so the label keeps its text
            // unless a reference was assigned by hand.
            switch (minigame.type)
            {
                case JobType.Airport:
                    if (null == cargoHold)
                    {
                        cargoHold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
                    }
                    break;

                case JobType.Train:
                    if (null == trainCargo)
                    {
                        trainCargo = FindObjectOfType(typeof(TrainCargoGameController)) as TrainCargoGameController;
                    }
                    break;
            }
        }
        
    }

    void Update()
    {
        // The hold takes precedence when both references are set.
        if (cargoHold)
        {
            label.text = cargoHold.cargo.ToString();
        }
        else if (trainCargo)
        {
            label.text = trainCargo.Sucess.ToString();
        }

    }

}
