using UnityEngine;

public enum PlayerPreviewPosition { PlayerOptions, Winnerboard }

/// <summary>
/// A player's model rendered for the player options and the winnerboard.
/// </summary>
public interface IPlayerPreview
{
    void Init(PlayerPreviewPosition _renderPosition, int _playerMatchId, bool _canRotate, string _animTrigger);
    void UpdateTeamColor(Color _color);
    void UpdateSkinBody(string _body);
    void UpdateSkinHeadgear(string _headgear);
    void UpdateSkinCannon(bool _enabled, string _cannon);
    GameObject GetGameObject();
}
