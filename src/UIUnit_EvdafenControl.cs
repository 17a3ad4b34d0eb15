/*
 * Runs a small random idle/walk/attack state machine for one unit model inside the horizontal
 * range [minX, maxX]. set_UIEvdafenUnit must be called first, because Update does nothing until it
 * sets m_bUpdate. Each state change turns the model and cross-fades an animation. Update counts
 * down the state's time, moves walking units, and sends the unit back to Idle at an edge or when
 * an attack stops playing. Die stays until set_UIEvdafenUnit is called again, because
 * set_AllRandState ignores dead units.
 */
using UnityEngine;

/// <summary>
/// 로비·에브다펜 방의 유닛 하나를 좌우로 돌아다니게 한다. 서기, 걷기, 공격을 무작위로 고르고,
/// set_Die 뒤에는 쓰러진 채로 있다.
/// </summary>
public class UIUnit_EvdafenControl : MonoBehaviour {
    enum EvdafenUIState {
        Idle,
        MoveLeft,
        MoveRight,
        Attack,
        Die,
    }

    /// <summary>
    /// Local x units per second. Example: a 2.5 s walk covers up to 175 units unless an edge stops
    /// it first.
    /// </summary>
    const float     m_fMoveSpeed = 70f;

    private bool            m_bUpdate       = false;
    private GameObject      m_Obj           = null;
    private Animation       m_Ani           = null;

    private float           m_fMinX;
    private float           m_fMaxX;

    private EvdafenUIState  m_State         = EvdafenUIState.Idle;
    private float           m_fStateTime    = 0f;               // 지금 동작이 남은 시간

    private Animation ani {
        get { return m_Ani; }
    }

    /// <summary>
    /// _bRandState 면 처음 동작을 무작위로, 아니면 서 있는 것으로 시작한다.
    /// </summary>
    public void set_UIEvdafenUnit(GameObject _obj, float _minX, float _maxX, bool _bRandState) {
        // The controller moves and rotates _obj, not its own transform, and animates the first
        // Animation found under it. That Animation may be null.
        m_Obj = _obj;
        m_fMinX = _minX;
        m_fMaxX = _maxX;

        m_Ani = m_Obj.GetComponentInChildren<Animation>();

        m_bUpdate = true;

        if (_bRandState)
            set_RandState();
        else
            set_State(EvdafenUIState.Idle, UnityEngine.Random.Range(1f, 3f));
    }

    /// <summary>
    /// 쓰러지지 않았으면 동작을 새로 고른다.
    /// </summary>
    public void set_AllRandState() {
        if (m_State == EvdafenUIState.Die)
            return;

        set_RandState();
    }

    public void set_Die() {
        set_State(EvdafenUIState.Die, 0f);
    }

    // 서기 40%, 왼쪽 20%, 오른쪽 20%, 공격 20%
    private void set_RandState() {
        // The integer Range excludes its upper bound, so rnd is 1 to 100. That gives 40 values for
        // Idle and 20 each for the rest.
        int rnd = UnityEngine.Random.Range(1, 101);

        if (rnd <= 40)
            set_State(EvdafenUIState.Idle, UnityEngine.Random.Range(1f, 3f));
        else if (rnd <= 60)
            set_State(EvdafenUIState.MoveLeft, UnityEngine.Random.Range(1f, 2.5f));
        else if (rnd <= 80)
            set_State(EvdafenUIState.MoveRight, UnityEngine.Random.Range(1f, 2.5f));
        else
            set_State(EvdafenUIState.Attack, 0f);
    }

    /// <summary>
    /// Attack is given 0 s because its end is decided by the animation, not the timer. Die keeps
    /// the current rotation.
    /// </summary>
    private void set_State(EvdafenUIState _state, float _time) {
        m_State = _state;
        m_fStateTime = _time;

        switch (m_State) {
            case EvdafenUIState.Idle:
                m_Obj.transform.localRotation = DefineClass.Rotate180;
                play_Ani(AniState.IDLE, WrapMode.Loop);
                break;
            case EvdafenUIState.MoveLeft:
                m_Obj.transform.localRotation = DefineClass.Rotate270;
                play_MoveAni();
                break;
            case EvdafenUIState.MoveRight:
                m_Obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                play_MoveAni();
                break;
            case EvdafenUIState.Attack:
                m_Obj.transform.localRotation = DefineClass.Rotate180;
                play_Ani(AniState.ATTACK, WrapMode.ClampForever);
                break;
            case EvdafenUIState.Die:
                play_Ani(AniState.DIE, WrapMode.ClampForever);
                break;
        }
    }

    /// <summary>
    /// Units without an Animation component change state without any animation.
    /// </summary>
    private void play_Ani(AniState _state, WrapMode _wrapMode) {
        if (ani == null)
            return;

        ani.CrossFade(get_AniName(_state));
        ani.wrapMode = _wrapMode;
    }

    // RUN 이 없는 모델은 Move
    private void play_MoveAni() {
        if (ani == null)
            return;

        // Falls back to Move when the model has no RUN clip.
        if (ani.GetClip(get_AniName(AniState.RUN)) == null)
            ani.CrossFade(get_AniName(AniState.Move));
        else
            ani.CrossFade(get_AniName(AniState.RUN));

        ani.wrapMode = WrapMode.Loop;
    }

    void Update() {
        if (m_bUpdate == false)
            return;

        switch (m_State) {
            case EvdafenUIState.Idle:
                m_fStateTime -= Time.deltaTime;
                if (m_fStateTime <= 0f)
                    set_RandState();
                break;
            case EvdafenUIState.MoveLeft:
            case EvdafenUIState.MoveRight: {
                    // Left is negative x and right is positive.
                    float dir = (m_State == EvdafenUIState.MoveLeft) ? -1f : 1f;
                    Vector3 pos = m_Obj.transform.localPosition;
                    pos.x += dir * m_fMoveSpeed * Time.deltaTime;

                    // 끝에 닿으면 멈춰 선다.
                    bool bEnd = false;
                    // Both checks run, so a range with minX equal to maxX still clamps to it.
                    if (pos.x <= m_fMinX) { pos.x = m_fMinX; bEnd = true; }
                    if (pos.x >= m_fMaxX) { pos.x = m_fMaxX; bEnd = true; }
                    m_Obj.transform.localPosition = pos;

                    m_fStateTime -= Time.deltaTime;
                    // Reaching an edge takes priority over an expired timer and always gives a 1
                    // to 3 s Idle before the next random pick.
                    if (bEnd)
                        set_State(EvdafenUIState.Idle, UnityEngine.Random.Range(1f, 3f));
                    else if (m_fStateTime <= 0f)
                        set_RandState();
                }
                break;
            case EvdafenUIState.Attack:
                // Without an Animation, Attack ends on the next frame.
                if (ani == null || ani.isPlaying == false)
                    set_State(EvdafenUIState.Idle, UnityEngine.Random.Range(1f, 3f));
                break;
            case EvdafenUIState.Die:
                break;
        }
    }

    private string get_AniName(AniState _state) {
        // The AniState value is used directly as an index into TextData.Unit_AniName, so the two
        // orders must match.
        return TextData.Unit_AniName[(int)_state];
    }
}
