/*
 * Drives the skill HUD. When the consumables button disappears and the player has a skill, it
 * subscribes to that skill's events and resets the button, slider, icon and charge label. It then
 * tweens the panel in. A click activates the skill and disables the button, and for Duration
 * skills a coroutine drains the slider each frame. The skill's events then re-enable the button,
 * or switch to the cooldown look and fill the slider as the cooldown passes. Clicks read
 * currentSkill, so enableSkillIfPlayerHasOne must have run first.
 */
using System.Collections;
using UnityEngine;
using CustomExtensions;
using AlleTro.Timer;

public class VehicleSkillGUIController : MonoBehaviour
{
    [SerializeField] private TweenPosition tweenIn;
    [SerializeField] private UIButton activateSkillButton;
    [SerializeField] private UISlider timerSlider;
    [SerializeField] private UISprite sliderSprite;
    [SerializeField] private UILabel chargesCountLabel;
    [SerializeField] private UISprite icon;
    [SerializeField, Sprite] private string skillAvailableSliderSpriteName;
    [SerializeField, Sprite] private string skillInCooldownSliderSpriteName;
    [SerializeField] private Color skillNotAvailableIconColorTint;

    private VehicleSkill currentSkill;

    public void OnPanelOpened()
    {
        // Stops any slider-updating coroutine left running from an earlier panel.
        StopAllCoroutines();
        tweenIn.enabled = false;
        tweenIn.ResetToBeginning();
    }

    public void OnPanelClosed()
    {
        StopAllCoroutines();
        // Unsubscribes only once enableSkillIfPlayerHasOne has subscribed to a skill.
        if(currentSkill != null)
        {
            currentSkill.OnSkillRecharged -= onSkillRecharged;
            currentSkill.OnSkillFinished -= onSkillFinished;
            currentSkill.OnChargeAvailable -= onChargeAvailable;
            tweenIn.enabled = false;
            tweenIn.ResetToBeginning();
        }
    }

    public void OnSkillButtonClicked()
    {
        // Clicks are ignored once life has reached zero.
        if(GameAttribute.Instance.life>0){
            GameController.Instance.GetPlayerController().Skill.ActivateSkill();
            // The button stays disabled until onChargeAvailable or onSkillRecharged turns it back
            // on.
            activateSkillButton.isEnabled = false;
            if(currentSkill.Type == VehicleSkill.UseType.Charges)
            {
                // Reads the count after the decrement, so three charges shows "x2".
                chargesCountLabel.text = "x" + currentSkill.CurrentChargesCount;
            }
            else
            {
                // For Duration skills the slider drains from 1 toward 0 while the skill is active.
                StartCoroutine(updateSkillActiveRemainingTime());
            }
        }
    }

    private void Start()
    {
        GameplayPanelController.OnShowConsumiblesButtonDisappeared += enableSkillIfPlayerHasOne;
    }

    private void OnDestroy()
    {
        GameplayPanelController.OnShowConsumiblesButtonDisappeared -= enableSkillIfPlayerHasOne;
    }

    private void enableSkillIfPlayerHasOne()
    {
        if(GameController.Instance.GetPlayerController().HasSkill)
        {
            currentSkill = GameController.Instance.GetPlayerController().Skill;
            currentSkill.OnSkillRecharged += onSkillRecharged;
            currentSkill.OnSkillFinished += onSkillFinished;
            currentSkill.OnChargeAvailable += onChargeAvailable;

            timerSlider.value = 1f;
            activateSkillButton.isEnabled = true;
            sliderSprite.spriteName = skillAvailableSliderSpriteName;
            icon.spriteName = currentSkill.IconName;
            icon.color = Color.white;
            // The charge label is shown only for Charges skills.
            chargesCountLabel.gameObject.SetActive(currentSkill.Type == VehicleSkill.UseType.Charges);
            if(currentSkill.Type == VehicleSkill.UseType.Charges)
            {
                chargesCountLabel.text = "x" + currentSkill.CurrentChargesCount;
            }
            tweenIn.PlayFromBeginning();
        }
    }

    private void onChargeAvailable()
    {
        activateSkillButton.isEnabled = true;
    }

    private void onSkillRecharged()
    {
        sliderSprite.spriteName = skillAvailableSliderSpriteName;
        icon.color = Color.white;
        timerSlider.value = 1f;
        activateSkillButton.isEnabled = true;
        if(currentSkill.Type == VehicleSkill.UseType.Charges)
        {
            chargesCountLabel.text = "x" + currentSkill.CurrentChargesCount;
        }
        // Stops the cooldown fill so the slider stays at 1.
        StopAllCoroutines();
    }

    private void onSkillFinished()
    {
        icon.color = skillNotAvailableIconColorTint;
        sliderSprite.spriteName = skillInCooldownSliderSpriteName;
        timerSlider.value = 0f;
        // Stops the active-time coroutine first, so the two coroutines never both write the
        // slider.
        StopAllCoroutines();
        StartCoroutine(updateSkillCooldownRemainingTime());
    }

    private IEnumerator updateSkillActiveRemainingTime()
    {
        while(true)
        {
            // Yields before writing, so the first update happens on the next frame.
            yield return null;
            // For example, 2.5 seconds left of 5 gives 0.5.
            timerSlider.value = currentSkill.SkillActiveRemainingTime/currentSkill.DurationInSeconds;
        }
    }

    private IEnumerator updateSkillCooldownRemainingTime()
    {
        while(true)
        {
            yield return null;
            // For example, a 10-second cooldown with 4 seconds left gives a fill of 0.6.
            timerSlider.value = (currentSkill.CooldownInSeconds - currentSkill.CooldownRemainingTime) / currentSkill.CooldownInSeconds;
        }
    }
}
