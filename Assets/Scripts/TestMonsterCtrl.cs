/*
 * Drives a test monster whose game logic follows LWF animation events. When the LWF loads,
 * load_callback attaches the monster movie, routes its named events to handlers, plays the dash
 * and registers the monster with TestSceneCtrl. An attack's hit event deals damage to the player.
 * Damage aimed at the monster is stored by SetHurtDamage and shown by Hurt once the hurt animation
 * fires its event. End events return the monster to idle or chain the charge into the skill.
 */
using UnityEngine;
using System.Collections;
using LWF;

public class TestMonsterCtrl : Character
{
	

	public const int IDLE_SORT_LAYER  = 12;
	public GameObject damageNode;
	public GameObject effectNode;
	public GameObject parent;

	[HideInInspector]
	public GameObject damagePrefab;
	[HideInInspector]
	public MonsterEffect effect;
	public Enemy enemyObj;

	/// <summary>
	/// Hands the damage and the critical flag from SetHurtDamage to Hurt; Hurt clears both after
	/// use.
	/// </summary>
	private int playerAtk;
	private bool playerAtkCritical;


	// Use this for initialization
	void Start () {
		LoadResource();
	}

	void LoadResource()
	{
		
	}

	public void SetMoveIn()
	{
		foreach(LWF.Movie movie in attached_movies)
		{
			movie.GotoLabel("Move_dash");
			movie.Play();
		}


	}

	public void MonsterChageAnimation()
	{
		// Moves the player behind (12) and this monster in front (100) while the charge plays; its
		// end event starts Skill1.
		MonoInstance<TestSceneCtrl>.Instance.playerCharacterObj.sortingOrder = IDLE_SORT_LAYER;
		sortingOrder = 100;
		foreach (LWF.Movie movie in attached_movies)
		{
			movie.GotoLabel("First_skill");
			movie.Play();
		}
	}

	public void MonsterSkillAnimation()
	{
		foreach (LWF.Movie movie in attached_movies)
		{
			movie.GotoLabel("Skill1");
			movie.Play();
		}
	}

	public override void AttackAnimation(int number = 0)
	{
		sortingOrder = 100;
		foreach (LWF.Movie movie in attached_movies)
		{
			movie.GotoLabel("Attack1");
			movie.Play();
		}

	}

	public override void Attack()
	{
		// The int overload gives 0 to 99, so 81 to 99 (19 chances in 100) add 20 and count as a
		// critical hit.
		float test1 = UnityEngine.Random.Range (0, 100);
		bool critical = false;
		int monsterAtk = MonoInstance<TestSceneCtrl>.Instance.enemyCharacterObj.enemyObj.GetAtkPoint ();
		if (test1 > 80) {
			monsterAtk += 20;
			critical = true;
		}

		// Before a skill turn the attack is scaled by 1.2, rounded and always counted as critical:
		// 50 plus a critical 20 becomes 84.
		if (enemyObj.beforeSkillTurn) {
			float temp = monsterAtk;
			temp *= 1.2f;

			monsterAtk = Mathf.RoundToInt (temp);
			critical = true;
		}
		MonoInstance<TestSceneCtrl>.Instance.playerCharacterObj.SetHurtDamage(monsterAtk, critical);
	}


	public override void Hurt()
	{
		// The local hides the field; the field is the parent node, and the damage display built
		// from damagePrefab becomes its child.
		GameObject damageNode = MonoSingleton<GameObjectUtil>.Instance.AddChild(this.damageNode, damagePrefab);
		var damage = damageNode.GetComponent<DamageActionScript>();
		damage.SetDamageNumeric((int)Mathf.Round(playerAtk), GemType.None);

		if(playerAtkCritical)
		{
			damage.SetCritical();
		}


		MonoInstance<CameraUtil>.Instance.WiggleCamera(playerAtkCritical);

		playerAtk = 0;
		playerAtkCritical = false;

	}

	public override void Death()
	{
		Destroy(parent);
		MonoInstance<GamePlayController>.Instance.MonsterDeath();
	}

	public void SetHurtDamage(int atkPoint, bool critical)
	{
		playerAtk = atkPoint;
		playerAtkCritical = critical;

		// Only stores the values; the hurt animation's on_hurt event later calls Hurt to show
		// them.
		HurtAnimation();
	}

	public override void load_callback(LWFObject lwfobject)
	{
		// Without a loaded LWF no movie is attached, so the dash plays nothing, but registration
		// still happens.
		if(lwf.IsNotNull())
		{
			var mc = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count, -1);
			if(mc.IsNotNull())
			{
				attached_movies.Add(mc);
				lwf.AddEventHandler("hit_monster", HitMonsterCallBack);
				lwf.AddEventHandler("end_of_atk", EndAttackCallback);
				lwf.AddEventHandler("on_hurt",OnHurtCallBack);
				lwf.AddEventHandler("end_of_hurt", EndHurtCallBack);
				lwf.AddEventHandler("end_of_death", EndDeathCallBack);
				lwf.AddEventHandler("end_of_dash", EndDashCallBack);
				lwf.AddEventHandler("end_of_first_skill", EndChageSkillCallBack);
			}
		}

		SetMoveIn ();

		StartCoroutine(DosetMonster());
	}

	public void EndChageSkillCallBack (Movie movie, Button button)
	{
		MonsterSkillAnimation ();
	}

	public void EndDashCallBack (Movie movie, Button button)
	{
		SetIdle ();
	}

	public override void HitMonsterCallBack (Movie movie, Button button)
	{
		Attack ();
	}

	public override void OnHurtCallBack (Movie movie, Button button)
	{
		Hurt ();
	}

	public override void EndHurtCallBack (Movie movie, Button button)
	{
		SetIdle ();
	}

	public override void EndDeathCallBack (Movie movie, Button button)
	{
		Death ();
	}

	public override void EndAttackCallback (Movie movie, Button button)
	{
		// Ends the attack turn: hides the skill panel, drops the player to order 3 and resumes its
		// animation queue only if the player is alive.
		MonoInstance<GamePlayController>.Instance.manageUI.SetSkillPanel(false);
		MonoInstance<GamePlayController>.Instance.playerCharacterObj.sortingOrder = 3;
		if (!MonoInstance<GamePlayController>.Instance.isPlayerDeath)
		{
			MonoInstance<GamePlayController>.Instance.playerCharacterObj.StartAnimationOnList();
		}
		
		sortingOrder = IDLE_SORT_LAYER;		
		SetIdle ();
		 	

	}

	public IEnumerator DosetMonster()
	{
		yield return new WaitForSeconds(0.2f);

		TestMonsterCtrl monster = gameObject.GetComponent<TestMonsterCtrl>();
		MonoInstance<TestSceneCtrl>.Instance.RegisterEnemie(monster);
	}
}
