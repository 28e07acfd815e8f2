// Stand-in for the Mercury particle engine: an effect releases a burst of particles that fly out,
// age and die, and a renderer draws the live ones with a SpriteBatch of its own. The effect's
// data comes from an .xnb read by ParticleEffectReader.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury
{
    public class ParticleEffect
    {
        internal struct Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }

        internal List<Particle> m_objParticles = new List<Particle>();
        Random m_objRandom = new Random();

        /// <summary>
        /// How many particles one trigger releases.
        /// </summary>
        public int ReleaseQuantity { get; set; }
        /// <summary>
        /// Seconds a particle lives.
        /// </summary>
        public float Lifetime { get; set; }
        /// <summary>
        /// Top speed of a particle, pixels a second.
        /// </summary>
        public float ReleaseSpeed { get; set; }
        public Color ReleaseColour { get; set; }
        public string ParticleTextureAssetName { get; set; }
        public Texture2D ParticleTexture { get; set; }

        public int ActiveParticlesCount { get { return m_objParticles.Count; } }

        public void LoadContent(ContentManager content)
        {
            if (ParticleTextureAssetName != null) ParticleTexture = content.Load<Texture2D>(ParticleTextureAssetName);
        }

        public void Initialise()
        {
            m_objParticles.Clear();
        }

        /// <summary>
        /// Releases a burst at the given point, in pixels.
        /// </summary>
        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity; i++)
            {
                double fAngle = m_objRandom.NextDouble() * Math.PI * 2;
                float fSpeed = ReleaseSpeed * (float)m_objRandom.NextDouble();
                m_objParticles.Add(new Particle
                {
                    Position = position,
                    Velocity = new Vector2((float)Math.Cos(fAngle), (float)Math.Sin(fAngle)) * fSpeed,
                });
            }
        }

        /// <summary>
        /// Moves and ages the particles, dropping those past their life.
        /// </summary>
        public void Update(float fSeconds)
        {
            for (int i = m_objParticles.Count - 1; i >= 0; i--)
            {
                Particle p = m_objParticles[i];
                p.Age += fSeconds;
                p.Position += p.Velocity * fSeconds;
                if (p.Age >= Lifetime)
                    m_objParticles.RemoveAt(i);
                else
                    m_objParticles[i] = p;
            }
        }
    }

    /// <summary>
    /// Reads EffectLibrary data: release quantity, lifetime, speed, colour and texture name.
    /// </summary>
    public class ParticleEffectReader : ContentTypeReader<ParticleEffect>
    {
        protected override ParticleEffect Read(ContentReader input, ParticleEffect existingInstance)
        {
            ParticleEffect effect = existingInstance ?? new ParticleEffect();
            effect.ReleaseQuantity = input.ReadInt32();
            effect.Lifetime = input.ReadSingle();
            effect.ReleaseSpeed = input.ReadSingle();
            effect.ReleaseColour = input.ReadColor();
            effect.ParticleTextureAssetName = input.ReadString();
            return effect;
        }
    }
}

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public abstract void LoadContent(ContentManager content);

        public abstract void RenderEffect(ParticleEffect effect);
    }

    public class SpriteBatchRenderer : Renderer
    {
        SpriteBatch m_objBatch;

        public override void LoadContent(ContentManager content)
        {
            m_objBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        /// <summary>
        /// Draws the live particles, fading out as they age.
        /// </summary>
        public override void RenderEffect(ParticleEffect effect)
        {
            if (effect.ParticleTexture == null || effect.ActiveParticlesCount == 0) return;
            Vector2 origin = new Vector2(effect.ParticleTexture.Width / 2f, effect.ParticleTexture.Height / 2f);
            m_objBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (ParticleEffect.Particle p in effect.m_objParticles)
            {
                float fLeft = 1f - p.Age / effect.Lifetime;
                m_objBatch.Draw(effect.ParticleTexture, p.Position, null, effect.ReleaseColour * fLeft, 0f, origin, 1f, SpriteEffects.None, 0f);
            }
            m_objBatch.End();
        }
    }
}
