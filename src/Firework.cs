/*
 * Shows one firework burst as a single sprite that starts at scale zero, grows toward 1.5 while
 * sinking half a unit per update, and then vanishes. FireworksManager creates each burst up front
 * and drives its Update, Draw and CleanUp.
 */
using System.Linq;

class Firework
{

    const int PARTICLE_MIN = 7;                                              // min number of particles emitted by a firework (randomly selected)
    const int PARTICLE_MAX = 12;                                             // max number of particles emitted by a firework (randomly selected)

    const int MIN_MOTION = -30;                                              // how far particles move from origin of firework
    const int MAX_MOTION = 30;

    Particle particle;

    public Firework(GameVector v2Position)
    {

        // Random.Next excludes its upper bound, so the frame is 0, 1 or 2.
        int iFrame = GamePacket.rnd.Next(0, 3);

        particle.gsImage = new GameSprite("firework", 3);
        particle.gsImage.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        particle.gsImage.fDepth = 0.02f;
        GameSprite.SetOrigin(ref particle.gsImage, particle.gsImage.fWidth / 2.0f, particle.gsImage.fHeight / 2.0f);
        particle.v2Velocity = new GameVector(0);
        particle.gsImage.iFrame = iFrame;
        particle.gsImage.v2Scale = new GameVector(0);

    }

    public void Update()
    {
        
        particle.gsImage.v2Position.fY += 0.5f;
        particle.v2Velocity.fY += 0.05f;
        // Closes a quarter of the gap to 1.5 per update: 0, 0.375, 0.656, 0.867 and so on. The
        // 18th update is the first to pass 1.49, so the burst is hidden from then on.
        particle.gsImage.v2Scale.fX += (1.5f - particle.gsImage.v2Scale.fX) * 0.25f;
        particle.gsImage.v2Scale.fY = particle.gsImage.v2Scale.fX;

        
        if (particle.gsImage.v2Scale.fX > 1.49f)
            particle.gsImage.clr.fA = 0;
        else
            particle.gsImage.clr.fA = 255;

        GameSprite.Update(ref particle.gsImage);

    }

    public void Draw()
    {

        GameSprite.Draw(ref particle.gsImage, true);

    }

    public void CleanUp()
    {

        GameSprite.CleanUp(ref particle.gsImage);

    }

}
