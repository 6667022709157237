/*
 * Renders a drone model into one of six render textures as a player preview, through the
 * IPlayerPreview interface. Awake caches the camera, the mesh and the textures and sets the
 * outline width. Init then picks a texture and places the drone according to the player match id.
 * Afterwards, only the outline colour changes, because the skin update methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DronePreview : MonoBehaviour, IPlayerPreview
{
    // private
    private GameObject visual;
    private Transform camTransform;
    private Camera cam;
    private SkinnedMeshRenderer meshRenderer;

    private int hash_OutlineColor;

    /// <summary>
    /// Indexed by player match id in Init, so ids 0 to 5 work and a higher id throws
    /// IndexOutOfRangeException.
    /// </summary>
    private RenderTexture[] renderTextures = new RenderTexture[6];

    private void Awake()
    {
        this.visual = transform.Find("visual").gameObject;
        this.camTransform = this.transform.Find("Camera");
        this.cam = transform.Find("Camera").GetComponent<Camera>();
        this.meshRenderer = transform.Find("visual/mesh_drone/Drone").GetComponent<SkinnedMeshRenderer>();

        this.hash_OutlineColor = Shader.PropertyToID("_OutlineColor");

        for (int i = 0; i < this.renderTextures.Length; i++)
        {
            // Loads RT_PlayerOptionsPreview0 to RT_PlayerOptionsPreview5; a missing asset leaves a
            // null entry through the as-cast.
            this.renderTextures[i] = Resources.Load("textures/RT_PlayerOptionsPreview" + i) as RenderTexture;
        }

        // Reading materials, not sharedMaterials, gives this renderer its own material copies, so
        // outline changes do not spread to other renderers. The second material carries the
        // outline properties.
        this.meshRenderer.materials[1].SetFloat("_OutlineWidth", BomsyData.outlineSizePreview);
    }

    public void Init(PlayerPreviewPosition _renderPosition, int _playerMatchId, bool _canRotate, string _animTrigger)
    {
        this.cam.targetTexture = this.renderTextures[_playerMatchId];

        // Previews are spaced 10 units apart on x, below the scene at y -100. For example, id 3
        // sits at (30, -100, 0), so neighbouring previews stay apart.
        this.transform.position = new Vector3(_playerMatchId * 10f, -100f, 0f);

        // The winnerboard camera sits further back (5.5 against 3.678) and frames more of the
        // drone.
        if (_renderPosition == PlayerPreviewPosition.Winnerboard)
        {
            this.camTransform.localPosition = new Vector3(0f, 0.36f, 5.5f);
        }
        else
        {
            this.camTransform.localPosition = new Vector3(0f, 0.36f, 3.678f);
        }
    }

    public void UpdateTeamColor(Color _color)
    {
        this.meshRenderer.materials[1].SetColor(hash_OutlineColor, _color);
    }

    public void UpdateSkinBody(string _body)
    {
    }

    public void UpdateSkinHeadgear(string _headgear)
    {
    }

    public void UpdateSkinCannon(bool _enabled, string _cannon)
    {
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

}
