/*
 * Keeps the spin count, the daily free spin timer and the weighted prize draw for a wheel,
 * persisting all of them in PlayerPrefs. Awake loads saved state and schedules a check every 100
 * seconds that grants one spin once the stored next-free-spin time has passed. A draw is saved as
 * soon as it is made, and every later call returns it until ItemClaimed clears it. ItemClaimed
 * also marks that item as last, so the next draw gives it a third of its weight. Each SpinCount
 * assignment runs SpinChanged, which notifies listeners and saves.
 */
using System;
using DG.Tweening;
using UnityEngine;
using WelbeVel.TimeTools;

namespace WelbeVel.SpinTheWheel
{
    public class SpinTheWheelBase : MonoBehaviour
    {
        public Action OnSpinChanged;
        public WheelItemBase[] WheelItems;

        /// <summary>
        /// Replaced by Load, whose default is 1 when nothing is saved.
        /// </summary>
        protected int _spinCount = 3;
        public virtual int SpinCount { get { return this._spinCount; }
            set
            {
                _spinCount = value;
                SpinChanged();
            }
        }
        
        protected int _generateItem = -1; // stores the generated item
        protected int _lastGenerateItem = -1; // stores the last generated item
        protected int _chancesOfWinningCurrentItem;
        protected long _NextFreeSpin;

        protected virtual void Awake()
        {
            TryToAddFreeDailySpin();
        }

        public virtual void TryToAddFreeDailySpin()
        {
            Load();
            // The IsInvoking check keeps a second caller, such as SpinWheelNotification, from
            // scheduling a duplicate repeat.
            if (!IsInvoking("TryToAddFreeDailySpinUpdate"))
                InvokeRepeating("TryToAddFreeDailySpinUpdate", 0, 100f);
            TryToAddFreeDailySpinUpdate();
        }

        protected Tween _freeSpinUpdate;
        protected virtual void TryToAddFreeDailySpinUpdate()
        {
            // A saved time of 0, the default when nothing is stored, counts as passed, so the
            // first run grants a spin. The next time is set from now and not from the old time, so
            // several missed days still add only one spin.
            if ((_NextFreeSpin - TimeEvents.CurrentUTCTime.Ticks) < 0)
            {
                _NextFreeSpin = TimeEvents.CurrentUTCTime.AddDays(1).Ticks;
                SpinCount += 1;
                Save();
            }
        }

        protected virtual int GetGenerateItem() // return the item to generate
        {
            // if there's a generate item return this
            if (_generateItem >= 0)
                return _generateItem;
            int itemCount = WheelItems.Length; // the wheel items
            int totalChances = 0; // the total chances
            int randomChances; // the random chances number

            WheelItemBase wheelItemBase;
            int i;
            for (i = 0; i < itemCount; i++)
            {
                wheelItemBase = WheelItems[i];
                // The last generated item gets a third of its weight, rounded: 9 becomes 3.
                if (_lastGenerateItem == i)
                    this._chancesOfWinningCurrentItem = Mathf.RoundToInt(Mathf.Max((wheelItemBase.ChancesOfWinning / 3f), 0f));
                else
                    this._chancesOfWinningCurrentItem = (int) wheelItemBase.ChancesOfWinning;

                totalChances += _chancesOfWinningCurrentItem;
            }

            // Int Range excludes the maximum. Weights 5, 9, 2 with item 1 drawn last become 5, 3,
            // 2, so 0 to 4 picks item 0, 5 to 7 picks item 1, and 8 to 9 picks item 2. A last item
            // with weight 1 rounds to 0 and cannot repeat.
            randomChances = UnityEngine.Random.Range(0, totalChances);
            totalChances = 0;

            for (i = 0; i < itemCount; i++)
            {
                wheelItemBase = WheelItems[i];
                if (_lastGenerateItem == i)
                    this._chancesOfWinningCurrentItem =
                        Mathf.RoundToInt(Mathf.Max((wheelItemBase.ChancesOfWinning / 3f),
                            0f));
                else
                    this._chancesOfWinningCurrentItem = (int)wheelItemBase.ChancesOfWinning;

                totalChances += _chancesOfWinningCurrentItem;

                // If every weight is zero, no index matches and -1 comes back.
                if (randomChances < totalChances)
                {
                    this._generateItem = i;
                    break;
                }
            }

            // Saving the pick now lets it survive a restart until ItemClaimed clears it.
            Save();
            // return the generate item
            return _generateItem;
        }
        
        protected virtual void ItemClaimed(int item)
        {
            this.SpinCount -= 1;
            this._lastGenerateItem = item;
            this._generateItem = -1;
            // The SpinCount setter has already saved; this Save persists the two fields set after
            // it.
            Save();
        }

        protected virtual void SpinChanged()
        {
            if(this.OnSpinChanged != null) this.OnSpinChanged.Invoke();
            Save();
        }
        
        protected virtual void Save()
        {
            PlayerPrefs.SetInt("SpinTheWheel_LastGenerateItem", this._lastGenerateItem);
            PlayerPrefs.SetInt("SpinTheWheel_GenerateItem", this._generateItem);
            PlayerPrefs.SetInt("SpinTheWheel_ChancesOfWinningCurrentItem", this._chancesOfWinningCurrentItem);
            PlayerPrefs.SetInt("SpinTheWheel_SpinCount", this._spinCount);
            // PlayerPrefs has no long setter, so the tick count is stored as a string and parsed
            // back in Load.
            PlayerPrefs.SetString("SpinTheWheel_NextFreeSpin", this._NextFreeSpin.ToString());
        }

        protected virtual void Load()
        {
            this._lastGenerateItem = PlayerPrefs.GetInt("SpinTheWheel_LastGenerateItem", -1);
            this._generateItem = PlayerPrefs.GetInt("SpinTheWheel_GenerateItem", -1);
            this._chancesOfWinningCurrentItem = PlayerPrefs.GetInt("SpinTheWheel_ChancesOfWinningCurrentItem", 0);
            this._spinCount = PlayerPrefs.GetInt("SpinTheWheel_SpinCount", 1);
            this._NextFreeSpin = long.Parse(PlayerPrefs.GetString("SpinTheWheel_NextFreeSpin", "0"));
        }
    }
}
