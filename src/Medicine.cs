/*
 * Applies a medicine to a People object and formats its effects as a localized tooltip. HP and
 * fatigue effects are scaled by the current career character's Treatment. Listed statuses are
 * cleared and others are added.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Medicine : MonoBehaviour
{
    public enum Type
    {
        Coldrex = 1,
        Febrifuge = 2,
        Anticatarrhals = 3,
        Bandage = 4,
        BloodBag = 5,
        Serum = 6,
        Analeptic = 7,
        MedicalBag = 8,
    } 

    [Serializable]
    public class Data
    {
        [Tooltip("药品类型")]
        public Medicine.Type type = Medicine.Type.Coldrex;

        [Tooltip("药品名称")]
        public string Name;

        public float HP;
        public float Fatigue;

        /// <summary>
        /// Flags removed from the patient's statuses on use.
        /// </summary>
        [Tooltip("解除的附加状态")]
        public People.AdditionalStatus relieveStatue;
        [Tooltip("新增加的附加状态")]
        public  People.AdditionalStatus additionalStatus;
    }

    public Data medicineData;

    public void UseMedicine(People people)
    {
        Debug.Log("Use Medicine:" + this.medicineData.Name);
        // The Treatment bonus comes from the career controller's character, not from the people
        // argument. Treatment is an integer, so Treatment / 10 is integer division: Treatment
        // 15 gives a factor of 2 and Treatment 9 gives 1, so the bonus rises in steps of 10.
        people.HP += medicineData.HP * (1+ CareerController.Instance.people.peopleData.Treatment / 10);
        // Fatigue uses the same stepped factor, so Fatigue -4 with Treatment 20 becomes -12.
        people.fatigue += medicineData.Fatigue * (1 + CareerController.Instance.people.peopleData.Treatment / 10);
        // Relieved flags are cleared before RecoveryPeople runs and new flags are set after it, so
        // a flag listed in both ends up set.
        people.additionalStatus &= ~this.medicineData.relieveStatue;
        people.RecoveryPeople();
        people.additionalStatus |= this.medicineData.additionalStatus;
    }



    public string GetMedicineData()
    {
        // Language choice follows the localization manager, as in the other item types.
        if (DRADELIX.LocalizationManager.instance.IsChinese())
        {
            return getMedicineDataCN();
        }
        else
        {
            return getMedicineDataEN();
        }
    }

    private string getMedicineDataEN()
    {
        string medicineData = string.Empty;
        // Zero HP or fatigue is left out; the relieve line ends with a newline and the
        // added-status line, written last, does not.
        if (this.medicineData.HP != 0) medicineData += "HP:" + this.medicineData.HP + "\n";
        if (this.medicineData.Fatigue != 0) medicineData += "Fatigue:" + this.medicineData.Fatigue + "\n";
        string statusName = People.ToFormatAdditionalStatusName(this.medicineData.relieveStatue);
        if (statusName != string.Empty) medicineData += "Relieve Statue:" + statusName + "\n" ;
        string addStatusName = People.ToFormatAdditionalStatusName(this.medicineData.additionalStatus);
        if (addStatusName != string.Empty) medicineData += "Add Statue:" + addStatusName;
        return medicineData;
    }

    /// <summary>
    /// Mirrors the English text line for line with Chinese labels, keeping HP as is.
    /// </summary>
    private string getMedicineDataCN()
    {
        string medicineData = string.Empty;
        if (this.medicineData.HP != 0) medicineData += "HP:" + this.medicineData.HP + "\n";
        if (this.medicineData.Fatigue != 0) medicineData += "疲劳:" + this.medicineData.Fatigue + "\n";
        string statusName = People.ToFormatAdditionalStatusName(this.medicineData.relieveStatue);
        if (statusName != string.Empty) medicineData += "解除状态:" + statusName + "\n";
        string addStatusName = People.ToFormatAdditionalStatusName(this.medicineData.additionalStatus);
        if (addStatusName != string.Empty) medicineData += "增加状态:" + addStatusName;
        return medicineData;
    }
}
