/*
 * Turns the owner's mind off and paints its sprites the friendly colour until the debuff ends,
 * then restores both.
 */
using UnityEngine;

/// <summary>
/// For its duration the owner's mind is off and its sprites take the friendly colour.
/// </summary>
public class CharmDebuff : Debuff
{
    SpriteRenderer[] renderers;
    Color[] colors;

    public override void StartDebuff(float dps, float duration, Body dealer, float interval, bool restart)
    {
        // An interval of 0 means the base Update never deals damage ticks, whatever dps is.
        base.StartDebuff(dps, duration, dealer, 0, restart);
        // A restart on a running charm skips this, so the saved colours stay the original ones.
        if (renderers != null) return;

        ownerBody.mind.enabled = false;
        renderers = ownerBody.GetComponentsInChildren<SpriteRenderer>();
        colors = new Color[renderers.Length];
        for (int i = 0; i < renderers.Length; i++)
        {
            colors[i] = renderers[i].color;
            renderers[i].color = ColorManager.cm.friendlyColor;
        }
    }

    protected override void End()
    {
        base.End();
        ownerBody.mind.enabled = true;
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i]) renderers[i].color = colors[i];
        }
    }
}
