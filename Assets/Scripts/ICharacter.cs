// What every battle character does: its animations and its part in an attack.
public interface ICharacter
{
	void SetDefult();
	void SetIdle();
	void SetRun();
	void SetHurt();
	void SetDeath();
	void Attack();
	void Hurt();
	void Death();
}
