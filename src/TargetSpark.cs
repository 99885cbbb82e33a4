using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetSpark : MonoBehaviour
{
    // Sound Clip -
    public AudioClip[] aClip;
    private AudioSource _aSource;

    // 메테오 폭발이펙트 -
    public GameObject boomFx;
    private GameObject dumFx;

    // 타겟쪽 이펙트 -
    public GameObject targetSparkFx;

    // HIt 플레이어와 거리측정 -
    public HideCheck hCheck;

    // 타켓월드타겟 인풋 -
    public GameObject targetGroundFx;

    // 운석뿌려주는 이펙트 오브젝트 -
    public GameObject lightFx;

    // 메테오 파괴력 변수 -
    public int attackDamage;

    // 메테오 폭발이펙트 거리측정을 위한 변수 -
    public float damagedistance;

    private bool isDamege = false;


    void Start()
    {
        _aSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Restarts the sequence on every enable. The first use of _aSource comes after a 1 s wait, and
    /// by then Start has set it.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(CreateLightitng());
    }

    public IEnumerator CreateLightitng()
    {
        targetGroundFx.SetActive(true);
        yield return new WaitForSeconds(1f);
        if (!isDamege)
        {
            PlayerSightProcessAttack();
        }
        // aClip needs two clips: index 0 for the strike and index 1 for a hit.
        _aSource.PlayOneShot(aClip[0]);
        lightFx.SetActive(true);
        // Cleared in the same run, so the next enable checks distance again.
        isDamege = false;
        yield return new WaitForSeconds(1.5f);
        targetGroundFx.SetActive(false);
        lightFx.SetActive(false);
        targetSparkFx.SetActive(false);
    }

    // 플레이어와 거리계산처리 -
    private void PlayerSightProcessAttack()
    {
        // 플레이어 수만큼 돌린다 -
        foreach (GameObject e in GameObject.FindGameObjectsWithTag("Player"))
        {
            // 플레이어와 포지션 비교 거리측정 -
            float dist = Vector3.Distance(transform.position, e.transform.position);

            // 거리제한이 일정거리 이내에 들면 -
            if (dist < damagedistance)
            {
                // 운석파괴이펙트 처리 -
                dumFx = Instantiate(boomFx, transform.position, Quaternion.identity);
                _aSource.PlayOneShot(aClip[1]);

                // 플레이어 체력감소 처리 -
                e.SendMessage("PlayerDamage", attackDamage);
                // Each player closer than damagedistance gets its own boom effect and PlayerDamage
                // call.
                isDamege = true;
            }
        }
    }
}
