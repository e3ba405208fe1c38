using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Container only: holds no state of its own, and its nested types are created and filled
/// separately by the scripts that use them.
/// </summary>
public class Train
{
    /// <summary>
    /// Здесь описана кабина машиниста
    /// </summary>
    public class Cabin
    {
        /// <summary>
        /// Кабина машиниста
        /// </summary>
        public GameObject cabin;
        /// <summary>
        /// Кнопка экстренного торможения
        /// </summary>
        public GameObject emergencyStop;
        /// <summary>
        /// Звук сигнала давления
        /// </summary>
        public GameObject beep;
        /// <summary>
        /// Стрелка спидометра
        /// </summary>
        public GameObject speedArrow;
        /// <summary>
        /// Стрелка тахометра
        /// </summary>
        public GameObject tahoArrow;
        /// <summary>
        /// Двери поезда
        /// </summary>
        public GameObject doors;
        /// <summary>
        /// Лампочка открытия дверей
        /// </summary>
        public GameObject lampDoor;
        /// <summary>
        /// Лампочка торможения
        /// </summary>
        public GameObject lampStop;
        /// <summary>
        /// Лампочка станции
        /// </summary>
        public GameObject lampStation;
        /// <summary>
        /// Полоска давления двигателя
        /// </summary>
        public Slider speedSlider;
    }
    /// <summary>
    /// Описывает отношения Speed - rpm (вращается-должна ли стрелка) и данные ускорения
    /// </summary>
    [System.Serializable]
    public class Engine //Параметры движка
    {
        /// <summary>
        /// Speed thresholds for the three engine bands; Unity serializes these public fields, so
        /// renaming them loses values already set in the Inspector.
        /// </summary>
        public float slowSpeedLimit;
        public float middleSpeedLimit;
        public float highSpeedLimit;
        /// <summary>
        /// Rates applied within each band, paired by name with the matching limit above.
        /// </summary>
        public float slowSpeed;
        public float middleSpeed;
        public float highSpeed;
    }
    /// <summary>
    /// Описывает поведение поезда при постепенной остановке
    /// </summary>
    [System.Serializable]
    public class Stop //Поведение при остановке
    {
        /// <summary>
        /// Deceleration per band when the train coasts to a stop, paired with the slow, middle and
        /// high engine bands.
        /// </summary>
        public float slowStop;
        public float middleStop;
        public float highStop;
    }
    /// <summary>
    /// Описывает экстренное торможение поезда
    /// </summary>
    [System.Serializable]
    public class Brake //Параметры экстренного торможения
    {
        /// <summary>
        /// Single braking value, used regardless of the current engine band.
        /// </summary>
        public float emergencyStop;
    }

    /// <summary>
    /// Параметры поезда из HandlerTrain
    /// </summary>
    [System.Serializable]
    public class Prefs
    {
        /// <summary>
        /// Текущий тип двигателя, по возрастанию
        /// </summary>
        public int currentEngine;
        /// <summary>
        /// Текущий тип остановки поезда, по возрастанию
        /// </summary>
        public int currentStop;
        /// <summary>
        /// Текущий тип экстренного торможения, по возрастанию
        /// </summary>
        public int currentBrake;
        /// <summary>
        /// Аудио компонент звука сигнала давления
        /// </summary>
        public AudioSource currentBeep;
        /// <summary>
        /// Аудио компонент звука тормоза и стука колес поезда
        /// </summary>
        public AudioSource currentRoad;
    }
}
